/*
 * Text-field model that adds a default value, an input mask and a row count to FieldModel. The
 * copy constructor copies the inherited fields through base(other) and then these three. Equality
 * adds the three to the base comparison.
 */
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;

public sealed class TextFieldModel : FieldModel, IEquatable<TextFieldModel>
{
    /// <summary>
    /// Starts at 1, the lowest value TextFieldModelValidator accepts.
    /// </summary>
    public int Rows { get; set; } = 1;

    public TextFieldModel()
    {
    }

    public TextFieldModel(TextFieldModel other) : base(other)
    {
        DefaultValue = other.DefaultValue;
        Mask = other.Mask;
        Rows = other.Rows;
    }
    public string? DefaultValue { get; set; }
    public string? Mask { get; set; }

    public static TextFieldModel CreateDefault()
    {
        return new TextFieldModel();
    }

    public override FieldModel DeepCopy()
    {
        return new TextFieldModel(this);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as TextFieldModel);
    }

    public override bool Equals(FieldModel? obj)
    {
        // A FieldModel of another subclass becomes null through the as cast, so it is never equal
        // to this one.
        return Equals(obj as TextFieldModel);
    }

    public bool Equals(TextFieldModel? other)
    {
        return other != null && base.Equals(other) && DefaultValue == other.DefaultValue && Mask == other.Mask && Rows == other.Rows;
    }

    public override int GetHashCode()
    {
        // Adds the inherited FieldId, Label and Placeholder, and this class's three values, to the
        // base hash.
        return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, DefaultValue, Mask, Rows);
    }

    public static bool operator ==(TextFieldModel? left, TextFieldModel? right)
    {
        return EqualityComparer<TextFieldModel>.Default.Equals(left, right);
    }

    public static bool operator !=(TextFieldModel? left, TextFieldModel? right)
    {
        return !(left == right);
    }
}
