/*
 * Defines paged queries, validators and responses for matches and tournaments, along with their
 * handlers. Both handlers load the full data set from the match data service and filter it in
 * memory. They then wrap the result as IQueryable and hand it to ToPaginatedResult with page
 * number, page size and order-by fields. Tournament status is not read from the service. It is
 * derived from the statuses of the tournament's matches, and the matches handler's team-name
 * search is shared through an extension method.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Application.Interfaces.Services;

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
    /// <summary>
    /// orderBy is a comma-separated list. For example, "Date,League" becomes ["Date","League"].
    /// Split does not trim, so "Date, League" yields " League". A null or blank value leaves
    /// OrderBy null. TournamentId defaults to null, which means no tournament filter.
    /// </summary>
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

        // Page number 0 is accepted, and page size must be at least 1. MaximumLength ignores a
        // null search string.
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
    /// <summary>
    /// Mirrors the match query but has no tournament filter.
    /// </summary>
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

        // Uses the same bounds as the match query validator.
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
    /// <summary>
    /// Computed by GetStatus from the tournament's matches, not copied from the tournament data.
    /// </summary>
    public TournamentStatus Status { get; set; }
}
#endregion Tournaments

internal class GetPagedMatchesQueryHandler : IRequestHandler<GetPagedMatchesQuery, PaginatedResult<GetPagedMatchesResponse>>
{
    private readonly IMatchdataService _matchdata;

    public GetPagedMatchesQueryHandler(IMatchdataService matchdata)
    {
        _matchdata = matchdata;
    }

    public async Task<PaginatedResult<GetPagedMatchesResponse>> Handle(GetPagedMatchesQuery request, CancellationToken cancellationToken)
    {
        // A null or empty LeagueId or TournamentId disables that filter. The chain stays lazy
        // until pagination enumerates it.
        var matches = (await _matchdata.GetMatchesAsync())
            .Where(p => string.IsNullOrEmpty(request.LeagueId) || p.LeagueId == request.LeagueId)
            .Where(p => string.IsNullOrEmpty(request.TournamentId) || p.TournamentId == request.TournamentId)
            .Where(p => p.HasTeamNamed(request.SearchString));
        // AsQueryable over an in-memory sequence means sorting and paging run as LINQ to Objects,
        // not in a database.
        return matches.Select(p => new GetPagedMatchesResponse { Match = p }).AsQueryable().ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy);
    }
}

internal class GetPagedTournamentsQueryHandler : IRequestHandler<GetPagedTournamentsQuery, PaginatedResult<GetPagedTournamentsResponse>>
{
    private readonly IMatchdataService _matchdata;

    public GetPagedTournamentsQueryHandler(IMatchdataService matchdata)
    {
        _matchdata = matchdata;
    }

    public async Task<PaginatedResult<GetPagedTournamentsResponse>> Handle(GetPagedTournamentsQuery request, CancellationToken cancellationToken)
    {
        // Matches are materialised once into a list, so each tournament's status check reuses them
        // rather than calling the service again. Each status check scans the whole list.
        var matches = (await _matchdata.GetMatchesAsync()).ToList();
        // The name search is a case-insensitive substring match, and an empty search keeps every
        // tournament.
        var tournaments = (await _matchdata.GetTournamentsAsync())
            .Where(p => string.IsNullOrEmpty(request.LeagueId) || p.LeagueId == request.LeagueId)
            .Where(p => string.IsNullOrEmpty(request.SearchString) || p.Name.Contains(request.SearchString, StringComparison.OrdinalIgnoreCase))
            .Select(p => new GetPagedTournamentsResponse
            {
                TournamentId = p.TournamentId,
                Name = p.Name,
                Season = p.Season,
                LeagueId = p.LeagueId,
                League = p.League,
                Status = GetStatus(matches.Where(m => m.TournamentId == p.TournamentId).ToList())
            });
        return tournaments.AsQueryable().ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy);
    }

    /// <summary>
    /// Planned means no match is Running or Finished, which includes a tournament with no matches.
    /// Finished requires every match to be Finished. Anything else is Running. For example,
    /// [Finished, Running] gives Running, and [Finished, Finished] gives Finished.
    /// </summary>
    private static TournamentStatus GetStatus(List<MatchModel> matches) =>
        !matches.Any(p => p.Status is MatchStatus.Running or MatchStatus.Finished) ? TournamentStatus.Planned
        : matches.All(p => p.Status == MatchStatus.Finished) ? TournamentStatus.Finished
        : TournamentStatus.Running;
}

internal static class MatchSearchExtensions
{
    /// <summary>
    /// A null or empty search matches everything. Otherwise the search is a case-insensitive
    /// substring of either team's name. A missing team or name counts as no match, because the
    /// comparison with true is false for null.
    /// </summary>
    public static bool HasTeamNamed(this MatchModel match, string searchString) =>
        string.IsNullOrEmpty(searchString)
        || match.HomeTeam?.Name?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
        || match.AwayTeam?.Name?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true;
}
