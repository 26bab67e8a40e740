/*
 * Lists the reports of one match that the user can view, together with the match and its personnel
 * from match data. The match is looked up first, so an unknown match id fails with NotFound before
 * any report is loaded. Reports are filtered through ViewableAsync, and Reports and Permissions
 * are both built from that one list, in the same order.
 */
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Shared.Requests.Identity;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Microsoft.EntityFrameworkCore;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetReportsByMatchIdQuery : IRequest<IResult<GetReportsByMatchIdResponse>>, IQuery
{
    public int MatchId { get; set; }
}

public class GetReportsByMatchIdResponse
{
    public MatchModel Match { get; set; } = null!;

    public IEnumerable<PersonnelModel> Personnel { get; set; } = null!;

    public IEnumerable<ReportResponseItem> Reports { get; set; } = null!;

    /// <summary>
    /// Parallel to Reports: the permissions at index i belong to the report at index i.
    /// </summary>
    public IEnumerable<ReportAccessPermissions> Permissions { get; set; } = null!;
}

internal class GetReportsByMatchIdQueryHandler : IRequestHandler<GetReportsByMatchIdQuery, IResult<GetReportsByMatchIdResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;
    private readonly IMatchdataService _matchdata;

    public GetReportsByMatchIdQueryHandler(IMatchreportingContext context, ReportAccessService access, IMatchdataService matchdata)
    {
        _context = context;
        _access = access;
        _matchdata = matchdata;
    }

    public async Task<IResult<GetReportsByMatchIdResponse>> Handle(GetReportsByMatchIdQuery request, CancellationToken cancellationToken)
    {
        var match = await _matchdata.GetMatchAsync(request.MatchId) ?? throw new NotFoundException("Match not found.");
        // Loads every report of the match, then checks permissions one report at a time; a match
        // with no viewable reports still succeeds, with empty lists.
        var viewable = await _access.ViewableAsync(await _context.Reports.Where(p => p.MatchId == request.MatchId).ToListAsync(cancellationToken));
        return await Result<GetReportsByMatchIdResponse>.SuccessAsync(new GetReportsByMatchIdResponse
        {
            Match = match,
            Personnel = await _matchdata.GetPersonnelAsync(request.MatchId),
            Reports = viewable.Select(p => p.Report.ToResponseItem()).ToList(),
            Permissions = viewable.Select(p => p.Permissions).ToList()
        });
    }
}
