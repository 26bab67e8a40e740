/*
 * Time-field model that adds an optional default TimeSpan to FieldModel, with the same copy
 * constructor, DeepCopy and equality pattern as the other field models.
 */
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;

public sealed class TimeFieldModel : FieldModel, IEquatable<TimeFieldModel>
{
    public TimeFieldModel()
    {
    }

    public TimeFieldModel(TimeFieldModel other) : base(other)
    {
        DefaultValue = other.DefaultValue;
    }

    /// <summary>
    /// Null means the field has no default time.
    /// </summary>
    public TimeSpan? DefaultValue { get; set; }

    public static TimeFieldModel CreateDefault()
    {
        return new TimeFieldModel();
    }
    
    public override FieldModel DeepCopy()
    {
        return new TimeFieldModel(this);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as TimeFieldModel);
    }
    
    public override bool Equals(FieldModel? obj)
    {
        // A FieldModel of another subclass becomes null through the as cast and compares unequal.
        return Equals(obj as TimeFieldModel);
    }

    public bool Equals(TimeFieldModel? other)
    {
        // The comparer treats two null defaults as equal, and a null against a value as unequal.
        return other != null && base.Equals(other) && EqualityComparer<TimeSpan?>.Default.Equals(DefaultValue, other.DefaultValue);
    }

    public override int GetHashCode()
    {
        // The inherited FieldId, Label and Placeholder are hashed along with the default value.
        return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, DefaultValue);
    }

    public static bool operator ==(TimeFieldModel? left, TimeFieldModel? right)
    {
        return EqualityComparer<TimeFieldModel>.Default.Equals(left, right);
    }

    public static bool operator !=(TimeFieldModel? left, TimeFieldModel? right)
    {
        return !(left == right);
    }
}
