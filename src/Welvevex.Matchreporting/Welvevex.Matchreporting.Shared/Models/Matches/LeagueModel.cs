/*
 * Holds a league's string id and its name.
 */
namespace Welvevex.Matchreporting.Shared.Models.Matches
{
    public class LeagueModel
    {
        public string LeagueId { get; set; } = null!;
        public string Name { get; set; } = null!;
    }
}
