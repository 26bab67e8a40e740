namespace Welvevex.Matchreporting.Forms.Predicates;

public abstract class Predicate
{
}

public class All : Predicate
{
    public IEnumerable<Predicate> Predicates { get; set; } = new List<Predicate>();
}

public class Any : Predicate
{
    public IEnumerable<Predicate> Predicates { get; set; } = new List<Predicate>();
}

public class Not : Predicate
{
    public Predicate Predicate { get; set; }
}

public class RegularExpression : Predicate
{
    public Guid FieldId { get; set; }
    public string Pattern { get; set; }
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
}

public class NonEmpty : Predicate
{
    public Guid FieldId { get; set; }
}

public class LesserThanValue : Predicate
{
    public Guid FieldId { get; set; }
    public object Value { get; set; }
    public bool Inclusive { get; set; }
}

public class GreaterThanValue : Predicate
{
    public Guid FieldId { get; set; }
    public object Value { get; set; }
    public bool Inclusive { get; set; }
}

public class True : Predicate
{
}

public class False : Predicate
{
}
