/*
 * Describes a named person's function and contact details.
 */
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Models.Matches;

public class PersonnelModel
{
    public string Firstname { get; set; }
    public string Lastname { get; set; }
    /// <summary>
    /// Trim drops the stray space when one name part is missing or empty.
    /// </summary>
    public string Fullname => string.Concat(Firstname, " ", Lastname).Trim();

    public PersonnelFunction Function { get; set; }

    public string Email { get; set; }
    public string Phone { get; set; }
}
