/*
 * Holds a predicate made of a field Guid, a Value and an Inclusive flag, plus a validator
 * requiring the field and the value. The copy constructor, DeepCopy and Apply copy all three
 * properties from another instance. Equality and hashing use all three, so two models that differ
 * only in Inclusive are unequal.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class GreaterThanValueModel : PredicateModel, IEquatable<GreaterThanValueModel>, IValueTypePredicate
{
    public GreaterThanValueModel()
    {
    }

    public GreaterThanValueModel(GreaterThanValueModel other) : base(other)
    {
        Value = other.Value;
        FieldId = other.FieldId;
        Inclusive = other.Inclusive;
    }

    public Guid FieldId { get; set; }
    public object Value { get; set; }
    /// <summary>
    /// The validator has no rule for this property, so either value passes; it is only stored,
    /// copied and compared here.
    /// </summary>
    public bool Inclusive { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // A null argument, or one of any other predicate type, throws instead of being copied.
        if (applyFrom is not GreaterThanValueModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        Value = typed.Value;
        FieldId = typed.FieldId;
        Inclusive = typed.Inclusive;
    }

    public override PredicateModel DeepCopy()
    {
        return new GreaterThanValueModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as GreaterThanValueModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as GreaterThanValueModel);
    }

    public bool Equals(GreaterThanValueModel other)
    {
        // Value uses object.Equals, so a boxed int 10 and a boxed double 10.0 count as different.
        return other != null
            && FieldId.Equals(other.FieldId)
            && EqualityComparer<object>.Default.Equals(Value, other.Value)
            && Inclusive == other.Inclusive;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
            base.GetHashCode(),
            FieldId, Value, Inclusive);
    }

    public override bool ReferencesFieldId(Guid fieldId)
    {
        return FieldId == fieldId;
    }

    public static bool operator ==(GreaterThanValueModel? left, GreaterThanValueModel? right)
    {
        return EqualityComparer<GreaterThanValueModel>.Default.Equals(left, right);
    }

    public static bool operator !=(GreaterThanValueModel? left, GreaterThanValueModel? right)
    {
        return !(left == right);
    }
}

public class GreaterThanValueModelValidator : AbstractValidator<GreaterThanValueModel>
{
    public GreaterThanValueModelValidator()
    {
        RuleFor(x => x.FieldId).NotEmpty();
        RuleFor(x => x.Value).NotEmpty();
    }
}
