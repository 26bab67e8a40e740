/*
 * Contract for a predicate that carries one untyped, settable value.
 */
namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates
{
    public interface IValueTypePredicate
    {
        object Value { get; set; }
    }
}
