/*
 * Abstract base of the predicate models: subclasses must supply DeepCopy, Apply, ReferencesFieldId
 * and Equals(object). The == operator on base references goes through EqualityComparer to the
 * virtual Equals(PredicateModel), which each subclass overrides to require its own type.
 */
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public abstract class PredicateModel : IDeepCopy<PredicateModel>, IEquatable<PredicateModel> ,IApply<PredicateModel>
{
    protected PredicateModel()
    {
    }

    protected PredicateModel(PredicateModel other)
    {
    }
    public abstract PredicateModel DeepCopy();
    public abstract bool ReferencesFieldId(Guid fieldId);
    public virtual bool Equals(PredicateModel other)
    {
        return other != null;
    }

    public override int GetHashCode()
    {
        // A constant seed that subclasses fold into their own hashes; on its own it does not tell
        // instances apart.
        return HashCode.Combine("PredicateModel");
    }

    public static bool operator ==(PredicateModel? left, PredicateModel? right)
    {
        return EqualityComparer<PredicateModel>.Default.Equals(left, right);
    }

    public static bool operator !=(PredicateModel? left, PredicateModel? right)
    {
        return !(left == right);
    }
    public abstract override bool Equals(object obj);
    public abstract void Apply(PredicateModel applyFrom);
}
