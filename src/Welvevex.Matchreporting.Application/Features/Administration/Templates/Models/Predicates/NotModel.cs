/*
 * A predicate node that wraps exactly one child predicate. Copying, merging and equality pass
 * through to that child, and the validator requires the child to be present.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class NotModel : PredicateModel, IEquatable<NotModel>
{
    public NotModel()
    {
        Predicate = null;
    }

    public NotModel(NotModel other) : base(other)
    {
        // A missing child stays null in the copy instead of throwing.
        Predicate = other.Predicate?.DeepCopy();
    }

    public PredicateModel Predicate { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        if (applyFrom is not NotModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        // Shares typed's child instance rather than copying it.
        Predicate = typed.Predicate;
    }

    public override PredicateModel DeepCopy()
    {
        return new NotModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as NotModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as NotModel);
    }

    public bool Equals(NotModel other)
    {
        // The default comparer treats two null children as equal and a null child against a
        // non-null one as unequal; otherwise it uses the child's own Equals.
        return other != null
               && EqualityComparer<PredicateModel>.Default.Equals(Predicate, other.Predicate);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
                   base.GetHashCode(),
                   Predicate);
    }

    public override bool ReferencesFieldId(Guid fieldId)
    {
        // Delegates the whole subtree search to the single child.
        return Predicate.ReferencesFieldId(fieldId);
    }

    public static bool operator ==(NotModel? left, NotModel? right)
    {
        return EqualityComparer<NotModel>.Default.Equals(left, right);
    }

    public static bool operator !=(NotModel? left, NotModel? right)
    {
        return !(left == right);
    }
}
public class NotModelValidator : AbstractValidator<NotModel>
{
    public NotModelValidator()
    {
        // For an object-typed property, NotEmpty fails when Predicate is null.
        RuleFor(x => x.Predicate).NotEmpty();
    }
}
