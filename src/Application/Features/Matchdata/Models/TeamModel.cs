/*
 * Holds a team's id plus the full, short and abbreviated names that MatchModel's formatters choose
 * from.
 */
namespace Welvevex.Matchreporting.Application.Features.Models.Matches;

public class TeamModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string NameAbbr { get; set; }
    public string NameShort { get; set; }
}
