/*
 * Holds a predicate with no settings: it names no field, every instance equals every other, and
 * all instances share one hash code.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class FalseModel : PredicateModel, IEquatable<FalseModel>
{
    public FalseModel()
    {
    }

    public FalseModel(FalseModel other) : base(other)
    {
    }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // Only the type is checked, since there is no state to copy; a null argument also throws.
        if (applyFrom is not FalseModel)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
    }

    public override PredicateModel DeepCopy()
    {
        return new FalseModel(this);
    }
    /// <summary>
    /// With no field attached, this returns false for every id.
    /// </summary>
    public override bool ReferencesFieldId(Guid fieldId)
    {
        return false;
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as FalseModel);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as FalseModel);
    }

    public bool Equals(FalseModel other)
    {
        // Any non-null FalseModel counts as equal, which matches the constant hash below.
        return other != null;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
                   "FalseModel");
    }

    public static bool operator ==(FalseModel? left, FalseModel? right)
    {
        return EqualityComparer<FalseModel>.Default.Equals(left, right);
    }

    public static bool operator !=(FalseModel? left, FalseModel? right)
    {
        return !(left == right);
    }
}
