/*
 * Returns one page of matches with report counts for each match. The handler first groups stored
 * reports by match id into a dictionary holding the total count and the open count (Draft or
 * Published). It then gets the matches from the match data service and filters them in memory by
 * date range and team name. Finally it attaches the counts and hands the sequence to
 * ToPaginatedResult for ordering and paging.
 */
using Welvevex.Matchreporting.Application.Features.Matchdata.Queries;
using System;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Constants;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries;

public class GetPagedMatchesQuery : IRequest<PaginatedResult<GetPagedMatchesResponse>>, IQuery
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public string[]? OrderBy { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    public string? SearchString { get; set; }

    public GetPagedMatchesQuery(int pageNumber, int pageSize, string? orderBy, DateTime? fromDate, DateTime? toDate, string? searchString)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        // A comma-separated list such as "a,b" becomes two entries; Split does not trim, so "a, b"
        // gives " b". Null or whitespace leaves OrderBy null.
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(',');
        }
        FromDate = fromDate;
        ToDate = toDate;
        SearchString = searchString;
    }

    public GetPagedMatchesQuery()
    {
    }
}

internal class GetPagedMatchesQueryHandler : IRequestHandler<GetPagedMatchesQuery, PaginatedResult<GetPagedMatchesResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMatchdataService _matchdata;

    public GetPagedMatchesQueryHandler(IMatchreportingContext context, IMatchdataService matchdata)
    {
        _context = context;
        _matchdata = matchdata;
    }

    public async Task<PaginatedResult<GetPagedMatchesResponse>> Handle(GetPagedMatchesQuery request, CancellationToken cancellationToken)
    {
        // Reports without a MatchId are skipped. Keying the dictionary by match id lets each
        // match's counts be found without another query.
        var counts = await _context.Reports
            .Where(p => p.MatchId != null)
            .GroupBy(p => p.MatchId.Value)
            .Select(g => new { MatchId = g.Key, Reports = g.Count(), Open = g.Count(p => p.Status == ReportStatus.Draft || p.Status == ReportStatus.Published) })
            .ToDictionaryAsync(p => p.MatchId, cancellationToken);
        // Date bounds are inclusive, and a null bound drops that side of the check. A match with
        // no reports gets 0 for both counts through the null-conditional fallback. AsQueryable
        // wraps the in-memory sequence so the paging extension can run on it.
        return (await _matchdata.GetMatchesAsync())
            .Where(p => (request.FromDate == null || p.DateUTC >= request.FromDate) && (request.ToDate == null || p.DateUTC <= request.ToDate))
            .Where(p => p.HasTeamNamed(request.SearchString))
            .Select(p => new GetPagedMatchesResponse
            {
                Match = p,
                ReportsCount = counts.GetValueOrDefault(p.MatchId)?.Reports ?? 0,
                OpenReportsCount = counts.GetValueOrDefault(p.MatchId)?.Open ?? 0
            })
            .AsQueryable().ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy);
    }
}
