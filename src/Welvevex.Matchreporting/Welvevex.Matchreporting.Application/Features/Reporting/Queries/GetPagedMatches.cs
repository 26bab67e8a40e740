/*
 * Answers a paged request for matches, each paired with the reports the caller may view. The
 * handler loads all matches from the match-data service and filters them in memory by the optional
 * date range, league, season, matchday and team-name search. It then loads the stored reports for
 * the remaining match ids in one query and passes them through the access service. Matches with no
 * viewable report are dropped before ordering and paging. Both validators apply the same page and
 * search-length limits.
 */
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Features.Matchdata.Queries;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Microsoft.EntityFrameworkCore;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetPagedMatchesQuery : IRequest<PaginatedResult<GetPagedMatchesResponse>>, IQuery
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; }

    public string[]? OrderBy { get; set; }
    public DateTime? FromDate { get; set; } 
    public DateTime? ToDate { get; set; } 
    public string LeagueId { get; set; } = null!;  
    public string Season { get; set; } = null!;  
    public int? Matchday { get; set; }    
    public string SearchString { get; set; } = null!;

    public GetPagedMatchesQuery(int pageNumber, int pageSize, string orderBy, DateTime? fromDate, DateTime? toDate, string leagueId, string season, int? matchday, string searchString)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        // A blank or missing orderBy leaves OrderBy null; otherwise it is split on commas without
        // trimming, so "date, league" gives "date" and " league".
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(",");
        }

        FromDate = fromDate;
        ToDate = toDate;
        LeagueId = leagueId;
        Season = season;
        Matchday = matchday;
        SearchString = searchString;
    }

    public GetPagedMatchesQuery()
    {
    }
}

public class GetPagedMatchesQueryValidator : AbstractValidator<GetPagedMatchesQuery>
{
    private readonly IStringLocalizer<GetPagedMatchesQueryValidator> _localizer;

    public GetPagedMatchesQueryValidator(IStringLocalizer<GetPagedMatchesQueryValidator> localizer)
    {
        _localizer = localizer;

        // A page number of zero passes here, and page size must be at least one.
        RuleFor(x => x.PageNumber)
            .GreaterThanOrEqualTo(0);

        RuleFor(x => x.PageSize)
            .GreaterThanOrEqualTo(1);

        RuleFor(x => x.SearchString)
            .MaximumLength(50);
    }
}

public class GetPagedMatchesResponse
{
    public MatchModel Match { get; set; } = null!;

    public IEnumerable<ReportResponseItem> Reports { get; set; } = null!;
}

public class GetPagedReportsValidator : AbstractValidator<GetPagedReportsQuery>
{
    private readonly IStringLocalizer<GetPagedReportsValidator> _localizer;

    public GetPagedReportsValidator(IStringLocalizer<GetPagedReportsValidator> localizer)
    {
        _localizer = localizer;

        RuleFor(x => x.PageNumber)
            .GreaterThanOrEqualTo(0);

        RuleFor(x => x.PageSize)
           .GreaterThanOrEqualTo(1);

        RuleFor(x => x.SearchString)
            .MaximumLength(50);
    }
}

internal class GetPagedMatchesQueryHandler : IRequestHandler<GetPagedMatchesQuery, PaginatedResult<GetPagedMatchesResponse>>
{
    /// <summary>
    /// Gives access to the Reports set, which is queried for the filtered matches.
    /// </summary>
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;
    private readonly IMatchdataService _matchdata;

    public GetPagedMatchesQueryHandler(IMatchreportingContext context, ReportAccessService access, IMatchdataService matchdata)
    {
        _context = context;
        _access = access;
        _matchdata = matchdata;
    }

    public async Task<PaginatedResult<GetPagedMatchesResponse>> Handle(GetPagedMatchesQuery request, CancellationToken cancellationToken)
    {
        // Each filter is skipped when its criterion is unset, and an empty string counts as unset
        // for league and season; the team-name check always runs, even when SearchString is null
        // or empty.
        var matches = (await _matchdata.GetMatchesAsync())
            .Where(p => !request.FromDate.HasValue || p.DateUTC >= request.FromDate)
            .Where(p => !request.ToDate.HasValue || p.DateUTC <= request.ToDate)
            .Where(p => string.IsNullOrEmpty(request.LeagueId) || p.LeagueId == request.LeagueId)
            .Where(p => string.IsNullOrEmpty(request.Season) || p.Season == request.Season)
            .Where(p => !request.Matchday.HasValue || p.Matchday == request.Matchday)
            .Where(p => p.HasTeamNamed(request.SearchString))
            .ToList();
        // The ids are cast to int? so that the Contains check below works against the type of
        // Report.MatchId.
        var matchIds = matches.Select(p => (int?)p.MatchId).ToList();
        // Reports for all filtered matches are loaded together and then narrowed to those the
        // access service returns as viewable.
        var viewable = await _access.ViewableAsync(await _context.Reports.Where(p => matchIds.Contains(p.MatchId)).ToListAsync(cancellationToken));
        // Paging happens after matches without reports are removed, so totals count only matches
        // with at least one viewable report. For example, if 30 matches pass the filters and 12 of
        // them have viewable reports, a page size of 10 gives 12 items across two pages.
        return matches
            .Select(m => new GetPagedMatchesResponse { Match = m, Reports = viewable.Where(p => p.Report.MatchId == m.MatchId).Select(p => p.Report.ToResponseItem()).ToList() })
            .Where(p => p.Reports.Any())
            .AsQueryable()
            .ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy);
    }
}
