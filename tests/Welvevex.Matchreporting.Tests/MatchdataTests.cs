/*
 * Integration tests for the read-only match data endpoints, run as a plain user against seeded
 * matches and tournaments. They cover one match with its personnel and a 404 for an unknown id,
 * the paged match search by tournament and by league plus team name, and tournament status.
 */
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Matchdata.Queries;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Tests;

[Collection("api")]
public class MatchdataTests
{
    private const string Api = "api/matchdata";
    private readonly HttpClient _user;

    public MatchdataTests(ApiFixture api)
    {
        // Only the USER role is granted, and it is enough for every request here.
        _user = api.User("5101", null, Permissions.Roles.USER);
    }

    [Fact]
    public async Task A_match_comes_with_its_personnel_and_an_unknown_one_answers_404()
    {
        var read = (await _user.Get($"{Api}/get-match-by-id?matchId=203")).Data<GetMatchByIdResponse>();
        Assert.Equal(("Westbrook Rovers", "FC Northfield"), (read.Match.HomeTeam.Name, read.Match.AwayTeam.Name));
        // Only the referee is checked, selected by function from the personnel list.
        Assert.Equal(new[] { "Anna Berger" }, read.Personnel.Where(p => p.Function == PersonnelFunction.Referee).Select(p => p.Fullname));
        await _user.Get($"{Api}/get-match-by-id?matchId=999", 404);
    }

    [Fact]
    public async Task Matches_are_found_by_tournament_and_by_league_and_team_name()
    {
        var byTournament = (await _user.Get($"{Api}/get-paged-matches?pageNumber=1&pageSize=10&tournamentId=WFL-2025")).Data<List<GetPagedMatchesResponse>>();
        Assert.Equal(new[] { 101, 102, 103 }, byTournament.Select(p => p.Match.MatchId));
        // The lowercase search string still finds Westbrook, and ordering by match date descending
        // gives 203, 202, 103.
        var byTeam = (await _user.Get($"{Api}/get-paged-matches?pageNumber=1&pageSize=10&leagueId=WFL&searchString=westbrook&orderBy=Match.DateUTC desc")).Data<List<GetPagedMatchesResponse>>();
        Assert.Equal(new[] { 203, 202, 103 }, byTeam.Select(p => p.Match.MatchId));
    }

    [Fact]
    public async Task Tournaments_take_their_status_from_their_matches()
    {
        var all = (await _user.Get($"{Api}/get-paged-tournaments?pageNumber=1&pageSize=10")).Data<List<GetPagedTournamentsResponse>>();
        // The three seeded tournaments are expected in this order, each with its status.
        Assert.Equal(new[] { ("WFL-2025", TournamentStatus.Finished), ("WFL-2026", TournamentStatus.Running), ("WCUP-2026", TournamentStatus.Planned) },
            all.Select(p => (p.TournamentId, p.Status)));
        // League and search string together narrow the list to one tournament.
        var filtered = (await _user.Get($"{Api}/get-paged-tournaments?pageNumber=1&pageSize=10&leagueId=WFL&searchString=2026")).Data<List<GetPagedTournamentsResponse>>();
        Assert.Equal("WFL-2026", Assert.Single(filtered).TournamentId);
    }
}
