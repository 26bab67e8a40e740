/*
 * Rules over one answer row. A validation rule fails unless ValidWhen holds or all its
 * InvalidFields are hidden. An invisibility rule hides its fields when InvisibleWhen holds.
 */
using Welvevex.Matchreporting.Forms.Predicates;

namespace Welvevex.Matchreporting.Forms.Rules;

public class ValidationRule
{
    public IEnumerable<Guid> InvalidFields { get; set; } = new List<Guid>();
    public Predicate ValidWhen { get; set; }
    public string ErrorMessage { get; set; }
}

public class InvisibilityRule
{
    public IEnumerable<Guid> InvisibleFields { get; set; } = new List<Guid>();
    public Predicate InvisibleWhen { get; set; }
}
