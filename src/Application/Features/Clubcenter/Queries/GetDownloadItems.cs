/*
 * Lists the download items the current user may see, grouped by category. Admins see every item.
 * Other users see items whose access roles overlap the roles derived from their identity. Sorting
 * by category and then title happens in the query, and grouping happens afterwards in memory.
 */
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;
using AutoMapper;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Queries;

public class GetDownloadItemsQuery : IQuery<IResult<IEnumerable<GetDownloadItemCollectionResponse>>>
{
}

public class GetDownloadItemCollectionResponse
{
    public string Category { get; set; }
    public IList<DownloadItemResponse> Items { get; set; }
}

internal class GetDownloadItemsQueryHandler : IRequestHandler<GetDownloadItemsQuery, IResult<IEnumerable<GetDownloadItemCollectionResponse>>>
{
    /// <summary>
    /// Maps each item access role to the identity role that unlocks it. An access role missing from
    /// this map can never match for a non-admin user.
    /// </summary>
    private static readonly Dictionary<DownloadItemAccessRole, string> Roles = new()
    {
        [DownloadItemAccessRole.User] = Permissions.Roles.USER,
        [DownloadItemAccessRole.MatchObserver] = Permissions.Roles.USER_MATCHOBSERVER,
        [DownloadItemAccessRole.Club] = Permissions.Roles.USER_CLUB,
        [DownloadItemAccessRole.FanRepresentative] = Permissions.Roles.USER_CLUB_FANREP
    };

    private readonly IMatchreportingContext _context;
    private readonly ICurrentUserService _currentUser;
    private readonly IMapper _mapper;

    public GetDownloadItemsQueryHandler(IMatchreportingContext context, ICurrentUserService currentUser, IMapper mapper)
    {
        _context = context;
        _currentUser = currentUser;
        _mapper = mapper;
    }

    public async Task<IResult<IEnumerable<GetDownloadItemCollectionResponse>>> Handle(GetDownloadItemsQuery request, CancellationToken cancellationToken)
    {
        var query = _context.DownloadItems.AsQueryable();
        if (!_currentUser.IsInRole(Permissions.Roles.ADMIN))
        {
            // A user holding none of the mapped roles gets an empty list. Any over that list is
            // then false for every item, so the query returns no items.
            var roles = Roles.Where(p => _currentUser.IsInRole(p.Value)).Select(p => p.Key).ToList();
            query = query.Where(p => p.AccessRoles.Any(r => roles.Contains(r)));
        }
        // Ordering is applied before materialising because GroupBy keeps source order. For
        // example, items (B,"x"), (A,"z") and (A,"y") become groups A:[y,z] and B:[x].
        var items = await query.OrderBy(p => p.Category).ThenBy(p => p.Title).ToListAsync(cancellationToken);
        var collections = items.GroupBy(p => p.Category)
            .Select(g => new GetDownloadItemCollectionResponse { Category = g.Key, Items = _mapper.Map<List<DownloadItemResponse>>(g.ToList()) })
            .ToList();
        return await Result<IEnumerable<GetDownloadItemCollectionResponse>>.SuccessAsync(collections);
    }
}
