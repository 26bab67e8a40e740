/*
 * Describes a two-state field with one option for the on state, one for the off state and an
 * optional default value, adding deep copy and value equality to the FieldModel base. Copying and
 * equality follow the same pattern as the other field models. Both options are handled in a way
 * that tolerates null.
 */
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;

public sealed class ToggleFieldModel : FieldModel, IEquatable<ToggleFieldModel>
{
    public ToggleFieldModel()
    {
    }

    public ToggleFieldModel(ToggleFieldModel other) : base(other)
    {
        // A parameterless instance leaves ToggleOn and ToggleOff null despite their non-nullable
        // type, so the null-conditional copy keeps a null as null instead of throwing.
        ToggleOn = other.ToggleOn?.DeepCopy();
        ToggleOff = other.ToggleOff?.DeepCopy();
        DefaultValue = other.DefaultValue;
    }
    public FieldOptionModel ToggleOn { get; set; } = null!;
    public FieldOptionModel ToggleOff { get; set; } = null!;
    public string? DefaultValue { get; set; }

    public static ToggleFieldModel CreateDefault()
    {
        return new ToggleFieldModel();
    }

    public override FieldModel DeepCopy()
    {
        return new ToggleFieldModel(this);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as ToggleFieldModel);
    }

    public override bool Equals(FieldModel? obj)
    {
        return Equals(obj as ToggleFieldModel);
    }

    public bool Equals(ToggleFieldModel? other)
    {
        // The default comparer treats two null options as equal and a null option against a set
        // one as different; DefaultValue compares as strings with ordinal ==.
        return other != null && base.Equals(other) && EqualityComparer<FieldOptionModel>.Default.Equals(ToggleOn, other.ToggleOn) && EqualityComparer<FieldOptionModel>.Default.Equals(ToggleOff, other.ToggleOff) && DefaultValue == other.DefaultValue;
    }

    public override int GetHashCode()
    {
        // HashCode.Combine accepts null members, so an instance whose options were never set can
        // still be hashed.
        return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, ToggleOn, ToggleOff, DefaultValue);
    }

    public static bool operator ==(ToggleFieldModel? left, ToggleFieldModel? right)
    {
        return EqualityComparer<ToggleFieldModel>.Default.Equals(left, right);
    }

    public static bool operator !=(ToggleFieldModel? left, ToggleFieldModel? right)
    {
        return !(left == right);
    }
}
