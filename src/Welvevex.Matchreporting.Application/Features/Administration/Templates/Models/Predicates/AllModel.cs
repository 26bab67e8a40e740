/*
 * A predicate node that holds an ordered list of child predicates. Copying, equality, hashing and
 * field lookup each recurse through the children. The validator checks only the shape of the list.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class AllModel : PredicateModel, IEquatable<AllModel>
{
    public AllModel()
    {
        Predicates = new List<PredicateModel>();
    }

    public AllModel(AllModel other) : base(other)
    {
        // Each child is copied through its own DeepCopy, so no nested node is shared with other.
        Predicates = other.Predicates.Select(p => p.DeepCopy()).ToList();
    }
    public IList<PredicateModel> Predicates { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        if (applyFrom is not AllModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        // Takes over typed's list instance itself, not a copy, so later edits to either list show
        // in both models.
        Predicates = typed.Predicates;
    }

    public override PredicateModel DeepCopy()
    {
        return new AllModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as AllModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as AllModel);
    }

    public bool Equals(AllModel other)
    {
        // The children are compared in order, so [a, b] does not equal [b, a].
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
        // Searches the subtree at any depth and returns false for an empty list.
        return Predicates.Any(p => p.ReferencesFieldId(fieldId));
    }

    public static bool operator ==(AllModel? left, AllModel? right)
    {
        return EqualityComparer<AllModel>.Default.Equals(left, right);
    }

    public static bool operator !=(AllModel? left, AllModel? right)
    {
        return !(left == right);
    }
}

public class AllModelValidator : AbstractValidator<AllModel>
{
    public AllModelValidator()
    {
        // NotEmpty fails on a null list and on a list with no items.
        RuleFor(x => x.Predicates).NotEmpty();
        // Only null entries are rejected here; the children's own contents are not validated by
        // these rules.
        RuleForEach(x => x.Predicates).NotNull();
    }
}
