using FluentValidation;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Matchdata.Queries;

#region Matches
/// <summary>
/// Paged
/// </summary>
public class GetPagedMatchesQuery : IQuery<PaginatedResult<GetPagedMatchesResponse>>
{
    public GetPagedMatchesQuery()
    {
    }
    public GetPagedMatchesQuery(int pageNumber, int pageSize, string orderBy, string leagueId, string searchString, string tournamentId = default)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(',');
        }
        LeagueId = leagueId;
        SearchString = searchString;
        TournamentId = tournamentId;
    }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public string[] OrderBy { get; set; }
    public string LeagueId { get; set; }
    public string SearchString { get; set; }
    public string TournamentId { get; set; }


}
public class GetPagedMatchesValidator : AbstractValidator<GetPagedMatchesQuery>
{
    private readonly IStringLocalizer<GetPagedMatchesValidator> _localizer;

    public GetPagedMatchesValidator(IStringLocalizer<GetPagedMatchesValidator> localizer)
    {
        _localizer = localizer;

        RuleFor(x => x.PageNumber).GreaterThanOrEqualTo(0);
        RuleFor(x => x.PageSize).GreaterThanOrEqualTo(1);
        RuleFor(p => p.SearchString).MaximumLength(50);
    }
}
public class GetPagedMatchesResponse
{
    public MatchModel Match { get; set; }
}
#endregion Matches

#region Tournaments
/// <summary>
/// Paged
/// </summary>
public class GetPagedTournamentsQuery : IQuery<PaginatedResult<GetPagedTournamentsResponse>>
{
    public GetPagedTournamentsQuery()
    {
    }
    public GetPagedTournamentsQuery(int pageNumber, int pageSize, string orderBy, string leagueId, string searchString)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(',');
        }
        LeagueId = leagueId;
        SearchString = searchString;
    }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public string[] OrderBy { get; set; }
    public string LeagueId { get; set; }
    public string SearchString { get; set; }
}
public class GetPagedTournamentsValidator : AbstractValidator<GetPagedTournamentsQuery>
{
    private readonly IStringLocalizer<GetPagedTournamentsValidator> _localizer;

    public GetPagedTournamentsValidator(IStringLocalizer<GetPagedTournamentsValidator> localizer)
    {
        _localizer = localizer;

        RuleFor(x => x.PageNumber).GreaterThanOrEqualTo(0);
        RuleFor(x => x.PageSize).GreaterThanOrEqualTo(1);
        RuleFor(p => p.SearchString).MaximumLength(50);
    }
}
public class GetPagedTournamentsResponse
{
    public string TournamentId { get; set; }
    public string Name { get; set; }
    public string Season { get; set; }
    public string LeagueId { get; set; }
    public string League { get; set; }
    public TournamentStatus Status { get; set; }
}
#endregion Tournaments
