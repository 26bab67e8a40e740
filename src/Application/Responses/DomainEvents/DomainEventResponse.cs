/*
 * Carries one recorded domain event to callers: its id, the user, when it happened, its type and
 * its properties as strings.
 */
namespace Welvevex.Matchreporting.Application.Responses.DomainEvents;

public class DomainEventResponse
{
    public Guid EventId { get; set; }
    public string UserId { get; set; } = default!;
    public DateTime DateTime { get; set; }
    public Type EventType { get; set; } = default!;
    public IDictionary<string, string> EventProperties { get; set; } = default!;
}
