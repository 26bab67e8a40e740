using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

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

public class GetPagedMatchesValidator : AbstractValidator<GetPagedReportsQuery>
{
    private readonly IStringLocalizer<GetPagedMatchesValidator> _localizer;

    public GetPagedMatchesValidator(IStringLocalizer<GetPagedMatchesValidator> localizer)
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
