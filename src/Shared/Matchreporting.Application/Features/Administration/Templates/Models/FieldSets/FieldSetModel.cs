/*
 * Abstract base for field-set models, where subclasses supply DeepCopy and Equals(object); the
 * base typed Equals only checks for non-null.
 */
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;

public abstract class FieldSetModel : IDeepCopy<FieldSetModel>, IEquatable<FieldSetModel?>
{
    public abstract FieldSetModel DeepCopy();

    public abstract override bool Equals(object? obj);

    public virtual bool Equals(FieldSetModel? other)
    {
        return other != null;
    }

    public override int GetHashCode()
    {
        // The hash comes from the type name alone, so every instance gets the same value, which
        // stays consistent with that loose equality.
        return HashCode.Combine(nameof(FieldSetModel));
    }

    public static bool operator ==(FieldSetModel? left, FieldSetModel? right)
    {
        return EqualityComparer<FieldSetModel>.Default.Equals(left, right);
    }

    public static bool operator !=(FieldSetModel? left, FieldSetModel? right)
    {
        return !(left == right);
    }
}
