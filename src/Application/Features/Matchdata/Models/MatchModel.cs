/*
 * Holds one match's identity, schedule, league, teams, venue and result, and renders it as text in
 * several forms. Each formatter takes the score from MatchResultModel.ToShortString. A missing
 * team becomes "-" and a missing result becomes "-:-", so partly filled matches still format.
 */
using System;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Models;

public class MatchModel
{
    public int MatchId { get; set; }
    public string TournamentId { get; set; }
    public int Matchday { get; set; }
    public int Number { get; set; }
    public MatchStatus Status { get; set; }
    public DateTime? DateUTC { get; set; }

    public string Season { get; set; }
    public string LeagueId { get; set; }
    public string League { get; set; }

    public TeamModel HomeTeam { get; set; }
    public TeamModel AwayTeam { get; set; }

    public StadiumModel Stadium { get; set; }
    public MatchResultModel Result { get; set; }

    
    /// <summary>
    /// Matchday is padded to two digits, so Matchday 5 and Number 3 give "05-3".
    /// </summary>
    public string ToDetailedString() => $"{LeagueId}-{Season} {Matchday:00}-{Number} [{HomeTeam?.NameAbbr ?? "-"}] {Result?.ToShortString() ?? "-:-"} [{AwayTeam?.NameAbbr ?? "-"}]";

    public override string ToString() => $"{HomeTeam?.Name ?? "-"} {Result?.ToShortString() ?? "-:-"} {AwayTeam?.Name ?? "-"}";
    public string ToShortString() => $"{HomeTeam?.NameShort ?? "-"} {Result?.ToShortString() ?? "-:-"} {AwayTeam?.NameShort ?? "-"}";
    public string ToAbbrString() => $"{HomeTeam?.NameAbbr ?? "-"} {Result?.ToShortString() ?? "-:-"} {AwayTeam?.NameAbbr ?? "-"}";
    /// <summary>
    /// Leaves out the score, so this text stays the same after a result is entered.
    /// </summary>
    public string ToSimpleString() => $"{LeagueId}-{Season}_{Matchday:00}-{Number}_{HomeTeam?.NameAbbr ?? "-"}-{AwayTeam?.NameAbbr ?? "-"}";
}
