/*
 * A predicate node that holds an ordered list of child predicates. It has the same copy, merge,
 * equality and field-lookup behaviour as its sibling list node. Its type is part of its identity:
 * Equals and Apply accept only AnyModel instances.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class AnyModel : PredicateModel, IEquatable<AnyModel>
{
    public AnyModel()
    {
        Predicates = new List<PredicateModel>();
    }

    public AnyModel(AnyModel other) : base(other)
    {
        // The copy has a fresh list in which every child is duplicated through its own DeepCopy.
        Predicates = other.Predicates.Select(p => p.DeepCopy()).ToList();
    }
    public IList<PredicateModel> Predicates { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // Passing any other predicate type throws rather than merging partially.
        if (applyFrom is not AnyModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        // The incoming list reference is shared, not cloned.
        Predicates = typed.Predicates;
    }

    public override PredicateModel DeepCopy()
    {
        return new AnyModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as AnyModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as AnyModel);
    }

    public bool Equals(AnyModel other)
    {
        
        // Any object that is not an AnyModel turns into null through the cast and compares
        // unequal.
        return other != null
               && Predicates.SequenceEqual(other.Predicates);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
                   base.GetHashCode(),
                   Predicates.Aggregate(0, HashCode.Combine));
    }
    
    public override bool ReferencesFieldId(Guid fieldId)
    {
        // Returns true once any child reports the field, checking children in list order.
        return Predicates.Any(p => p.ReferencesFieldId(fieldId));
    }

    public static bool operator ==(AnyModel? left, AnyModel? right)
    {
        return EqualityComparer<AnyModel>.Default.Equals(left, right);
    }

    public static bool operator !=(AnyModel? left, AnyModel? right)
    {
        return !(left == right);
    }
}

public class AnyModelValidator : AbstractValidator<AnyModel>
{
    public AnyModelValidator()
    {
        // At least one child is required, and null entries fail the next rule.
        RuleFor(x => x.Predicates).NotEmpty();
        RuleForEach(x => x.Predicates).NotNull();
    }
}
