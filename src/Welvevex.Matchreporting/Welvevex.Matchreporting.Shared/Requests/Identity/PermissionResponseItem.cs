/*
 * Holds one permission as a pair of strings, a type and a value.
 */
namespace Welvevex.Matchreporting.Shared.Requests.Identity;

public class PermissionResponseItem
{
    public string Type { get; set; } = null!;
    public string Value { get; set; } = null!;
}
