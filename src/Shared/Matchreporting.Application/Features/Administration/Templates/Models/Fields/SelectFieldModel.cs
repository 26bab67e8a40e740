/*
 * Describes a choice field: its options, the values preselected by default and whether several may
 * be picked at once, adding deep copy and value equality to the FieldModel base. The copy
 * constructor copies the base through base(other) and then duplicates its own lists. DeepCopy and
 * CreateDefault only wrap the two constructors. Every equality overload leads into the typed
 * Equals, which compares both lists in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;

public sealed class SelectFieldModel : FieldModel, IEquatable<SelectFieldModel>
{
    public IList<FieldOptionModel> Options { get; set; } = new List<FieldOptionModel>();
    public IList<string> DefaultValues { get; set; } = new List<string>();

    public SelectFieldModel()
    {
    }

    public SelectFieldModel(SelectFieldModel other) : base(other)
    {
        SelectMultiple = other.SelectMultiple;
        // Each option is copied through its own DeepCopy, and the default values go into a new
        // list, so later edits to the copy's lists don't reach the original.
        Options = other.Options.Select(p => p.DeepCopy()).ToList();
        DefaultValues = other.DefaultValues.ToList();
    }

    public bool SelectMultiple { get; set; }

    public static SelectFieldModel CreateDefault()
    {
        // A fresh instance has no options, no default values and SelectMultiple set to false.
        return new SelectFieldModel();
    }

    public override FieldModel DeepCopy()
    {
        return new SelectFieldModel(this);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as SelectFieldModel);
    }

    public override bool Equals(FieldModel? obj)
    {
        return Equals(obj as SelectFieldModel);
    }

    public bool Equals(SelectFieldModel? other)
    {
        return other != null && base.Equals(other) && Options.SequenceEqual(other.Options) && DefaultValues.SequenceEqual(other.DefaultValues) && SelectMultiple == other.SelectMultiple;
    }

    public override int GetHashCode()
    {
        // Each list is folded into one hash from seed 0 in list order, consistent with the ordered
        // SequenceEqual checks in Equals.
        return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, Options.Aggregate(0, HashCode.Combine), DefaultValues.Aggregate(0, HashCode.Combine), SelectMultiple);
    }

    public static bool operator ==(SelectFieldModel? left, SelectFieldModel? right)
    {
        return EqualityComparer<SelectFieldModel>.Default.Equals(left, right);
    }

    public static bool operator !=(SelectFieldModel? left, SelectFieldModel? right)
    {
        return !(left == right);
    }
}
