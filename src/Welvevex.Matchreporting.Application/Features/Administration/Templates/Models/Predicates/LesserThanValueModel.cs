/*
 * Holds a predicate built from a field Guid, a Value and an Inclusive flag, along with a validator
 * that requires the field and the value. The copy constructor, DeepCopy and Apply take all three
 * properties from another instance. Equality and hashing cover all three, so changing only
 * Inclusive makes two models unequal.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class LesserThanValueModel : PredicateModel, IEquatable<LesserThanValueModel>, IValueTypePredicate
{
    public LesserThanValueModel()
    {
    }

    public LesserThanValueModel(LesserThanValueModel other) : base(other)
    {
        Value = other.Value;
        FieldId = other.FieldId;
        Inclusive = other.Inclusive;
    }

    public Guid FieldId { get; set; }
    public object Value { get; set; }
    /// <summary>
    /// No validator rule covers this flag, so true and false are both accepted.
    /// </summary>
    public bool Inclusive { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // Throws for null and for any predicate that is not this type.
        if (applyFrom is not LesserThanValueModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        Value = typed.Value;
        FieldId = typed.FieldId;
        Inclusive = typed.Inclusive;
    }

    public override PredicateModel DeepCopy()
    {
        return new LesserThanValueModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as LesserThanValueModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as LesserThanValueModel);
    }

    public bool Equals(LesserThanValueModel other)
    {
        // Value goes through object.Equals, so a boxed int 3 does not equal a boxed long 3.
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

    public static bool operator ==(LesserThanValueModel? left, LesserThanValueModel? right)
    {
        return EqualityComparer<LesserThanValueModel>.Default.Equals(left, right);
    }

    public static bool operator !=(LesserThanValueModel? left, LesserThanValueModel? right)
    {
        return !(left == right);
    }
}

public class LesserThanValueModelValidator : AbstractValidator<LesserThanValueModel>
{
    public LesserThanValueModelValidator()
    {
        RuleFor(x => x.FieldId).NotEmpty();
        RuleFor(x => x.Value).NotEmpty();
    }
}
