/*
 * Field-set model that holds no data of its own, so a copy is just a new empty instance and any
 * two instances compare equal.
 */
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;

public class SimpleFieldSetModel : FieldSetModel
{
    public SimpleFieldSetModel()
    {
    }
    
    public override FieldSetModel DeepCopy()
    {
        return new SimpleFieldSetModel();
    }

    public static SimpleFieldSetModel CreateDefault()
    {
        return new SimpleFieldSetModel();
    }
    
    public override bool Equals(object? obj)
    {
        return Equals(obj as SimpleFieldSetModel);
    }
    
    public override bool Equals(FieldSetModel? obj)
    {
        // Another FieldSetModel subclass becomes null through the as cast, so it never equals a
        // SimpleFieldSetModel.
        return Equals(obj as SimpleFieldSetModel);
    }

    public bool Equals(SimpleFieldSetModel? other)
    {
        // base.Equals only tests for non-null, so any two SimpleFieldSetModel instances are equal.
        return other != null && base.Equals(other);
    }

    public override int GetHashCode()
    {
        // A constant hash matches the rule that all instances are equal.
        return HashCode.Combine(nameof(SimpleFieldSetModel));
    }

    public static bool operator ==(SimpleFieldSetModel? left, SimpleFieldSetModel? right)
    {
        return EqualityComparer<SimpleFieldSetModel>.Default.Equals(left, right);
    }

    public static bool operator !=(SimpleFieldSetModel? left, SimpleFieldSetModel? right)
    {
        return !(left == right);
    }
}
