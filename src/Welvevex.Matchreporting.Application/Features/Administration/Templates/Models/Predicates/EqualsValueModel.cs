/*
 * Holds a predicate that pairs one field, by Guid, with a stored Value, plus a validator requiring
 * both. The copy constructor, DeepCopy and Apply move FieldId and Value from another instance, and
 * equality and hashing use those same two properties.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class EqualsValueModel : PredicateModel, IEquatable<EqualsValueModel>, IValueTypePredicate
{
    public EqualsValueModel()
    {
    }

    public EqualsValueModel(EqualsValueModel other) : base(other)
    {
        Value = other.Value;
        FieldId = other.FieldId;
    }

    public Guid FieldId { get; set; }
    public object Value { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        if (applyFrom is not EqualsValueModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        Value = typed.Value;
        FieldId = typed.FieldId;
    }

    public override PredicateModel DeepCopy()
    {
        return new EqualsValueModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as EqualsValueModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as EqualsValueModel);
    }

    public bool Equals(EqualsValueModel other)
    {
        // Value is compared with object.Equals, so its runtime type matters: a boxed int 5 equals
        // another boxed int 5 but not a boxed long 5.
        return other != null
               && FieldId.Equals(other.FieldId)
               && EqualityComparer<object>.Default.Equals(Value, other.Value);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
                   base.GetHashCode(),
                   FieldId, Value);
    }

    /// <summary>
    /// A new instance has FieldId Guid.Empty, so it reports a reference to Guid.Empty until a field
    /// is set.
    /// </summary>
    public override bool ReferencesFieldId(Guid fieldId)
    {
        return FieldId == fieldId;
    }

    public static bool operator ==(EqualsValueModel? left, EqualsValueModel? right)
    {
        return EqualityComparer<EqualsValueModel>.Default.Equals(left, right);
    }

    public static bool operator !=(EqualsValueModel? left, EqualsValueModel? right)
    {
        return !(left == right);
    }
}

public class EqualsValueModelValidator : AbstractValidator<EqualsValueModel>
{
    public EqualsValueModelValidator()
    {
        RuleFor(x => x.FieldId).NotEmpty();
        // As an object, Value fails NotEmpty when it is null, and also when it is an empty or
        // whitespace string.
        RuleFor(x => x.Value).NotEmpty();
    }
}
