/*
 * Holds a match score whose full-time goals may be unset, which prints as "-".
 */
namespace Welvevex.Matchreporting.Application.Features.Models.Matches;

public class MatchResultModel
{
    /// <summary>
    /// Half-time goals are plain ints and are always appended, so an unset score prints "-:-
    /// (0:0)".
    /// </summary>
    public override string ToString() => $"{HomeTeamGoals?.ToString() ?? "-"}:{AwayTeamGoals?.ToString() ?? "-"} ({HomeTeamHalftimeGoals}:{AwayTeamHalftimeGoals})";
    public string ToShortString() => $"{HomeTeamGoals?.ToString() ?? "-"}:{AwayTeamGoals?.ToString() ?? "-"}";

    public int? HomeTeamGoals { get; set; }
    public int HomeTeamHalftimeGoals { get; set; }

    public int? AwayTeamGoals { get; set; }
    public int AwayTeamHalftimeGoals { get; set; }
}
