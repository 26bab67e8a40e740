/*
 * Response shape for one access entry, built by hand from entity fields; PersonId and Role are
 * both nullable.
 */
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;

public class AccessResponseItem
{
    public int? PersonId { get; set; }
    public string Description { get; set; }
    public MatchRole? Role { get; set; }
    public AccessPolicy Access { get; set; }
}
