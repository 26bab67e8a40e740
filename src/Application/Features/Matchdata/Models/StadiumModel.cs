/*
 * Identifies a venue by numeric id and display name.
 */
namespace Welvevex.Matchreporting.Application.Features.Models.Matches;

public class StadiumModel
{
    public int Id { get; set; }
    public string Name { get; set; }
}
