/*
 * Predicates form a tree that answers true or false for one answer row. All, Any and Not combine
 * child predicates. Leaf predicates read a field's value and test it against a pattern, an equal
 * value, non-emptiness or an order relative to Value. Validation and invisibility rules evaluate
 * these trees row by row.
 */
using System.Collections;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Welvevex.Matchreporting.Forms.Predicates;

public abstract class Predicate
{
    /// <summary>
    /// Value is converted to the type of the retrieved value before comparing. For example, a JSON
    /// 5 against a decimal field deserializes to 5m, while a plain int goes through ChangeType
    /// after a nullable target type is unwrapped.
    /// </summary>
    public abstract bool Evaluate(IValueRetriever values);

    /// <summary>Value as it arrived (a JsonElement from JSON), converted to the type of the retrieved value.</summary>
    protected static object ConvertTo(object value, Type type) =>
        value is JsonElement element
            ? element.Deserialize(type)
            : Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);

    /// <summary>The comparison of the retrieved value with Value; null when the retrieved value is null.</summary>
    protected static int? Compare(IValueRetriever values, Guid fieldId, object value) =>
        values.Retrieve(fieldId) is IComparable retrieved ? retrieved.CompareTo(ConvertTo(value, retrieved.GetType())) : null;
}

public class All : Predicate
{
    public IEnumerable<Predicate> Predicates { get; set; } = new List<Predicate>();

    /// <summary>
    /// An empty Predicates list makes All true.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => Predicates.All(p => p.Evaluate(values));
}

public class Any : Predicate
{
    public IEnumerable<Predicate> Predicates { get; set; } = new List<Predicate>();

    /// <summary>
    /// An empty Predicates list makes Any false.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => Predicates.Any(p => p.Evaluate(values));
}

public class Not : Predicate
{
    public Predicate Predicate { get; set; }

    public override bool Evaluate(IValueRetriever values) => !Predicate.Evaluate(values);
}

public class RegularExpression : Predicate
{
    public Guid FieldId { get; set; }
    public string Pattern { get; set; }

    /// <summary>
    /// Any non-string value, null included, fails. The pattern may match anywhere in the text
    /// unless it is anchored.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => values.Retrieve(FieldId) is string text && Regex.IsMatch(text, Pattern);
}

public class Email : RegularExpression
{
}

public class Phone : RegularExpression
{
}

public class EqualsValue : Predicate
{
    public Guid FieldId { get; set; }
    public object Value { get; set; }

    /// <summary>
    /// Strings compare exactly. A collection matches when any item equals Value converted to that
    /// item's type; for example, ["a","b"] with Value "b" is true.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => values.Retrieve(FieldId) switch
    {
        null => false,
        string text => text == (string)ConvertTo(Value, typeof(string)),
        IEnumerable items => items.Cast<object>().Any(p => p.Equals(ConvertTo(Value, p.GetType()))),
        var value => value.Equals(ConvertTo(Value, value.GetType()))
    };
}

public class NonEmpty : Predicate
{
    public Guid FieldId { get; set; }

    /// <summary>
    /// Whitespace-only text and empty collections count as empty. Any other non-null value counts
    /// as present.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => values.Retrieve(FieldId) switch
    {
        null => false,
        string text => !string.IsNullOrWhiteSpace(text),
        IEnumerable items => items.Cast<object>().Any(),
        _ => true
    };
}

public class LesserThanValue : Predicate
{
    public Guid FieldId { get; set; }
    public object Value { get; set; }
    public bool Inclusive { get; set; }

    /// <summary>
    /// Example: field 4 against Value 5 gives CompareTo -1, so the result is true. Field 5 passes
    /// only when Inclusive, and a null field is false.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => Compare(values, FieldId, Value) is int result && (result < 0 || Inclusive && result == 0);
}

public class GreaterThanValue : Predicate
{
    public Guid FieldId { get; set; }
    public object Value { get; set; }
    public bool Inclusive { get; set; }

    /// <summary>
    /// The mirror of LesserThanValue: with Value 10, a field of 10 passes only when Inclusive, and
    /// a null field is false.
    /// </summary>
    public override bool Evaluate(IValueRetriever values) => Compare(values, FieldId, Value) is int result && (result > 0 || Inclusive && result == 0);
}

public class True : Predicate
{
    public override bool Evaluate(IValueRetriever values) => true;
}

public class False : Predicate
{
    public override bool Evaluate(IValueRetriever values) => false;
}
