/*
 * Describes a checkbox field of a template: a nullable default and a flag, on top of the shared
 * id, label and placeholder. DeepCopy clones the field through the copy constructor. Every
 * equality entry point leads into the typed Equals, which compares the base fields first and then
 * the two checkbox values.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public sealed class CheckboxFieldModel : FieldModel, IEquatable<CheckboxFieldModel>
    {
        /// <summary>
        /// Nullable, so it can hold null as well as true and false; a new field starts at false.
        /// </summary>
        public bool? DefaultValue { get; set; } = false;

        public CheckboxFieldModel()
        {

        }

        public CheckboxFieldModel(CheckboxFieldModel other) : base(other)
        {
            DefaultValue = other.DefaultValue;
            EnableUnidentifiedState = other.EnableUnidentifiedState;
        }

        public bool EnableUnidentifiedState { get; set; } = false;

        public static CheckboxFieldModel CreateDefault()
        {
            return new CheckboxFieldModel();
        }

        public override FieldModel DeepCopy()
        {
            return new CheckboxFieldModel(this);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as CheckboxFieldModel);
        }

        public override bool Equals(FieldModel? obj)
        {
            return Equals(obj as CheckboxFieldModel);
        }

        /// <summary>
        /// base.Equals runs FieldModel's own comparison directly; calling the virtual
        /// Equals(FieldModel) instead would come back here and recurse.
        /// </summary>
        public bool Equals(CheckboxFieldModel? other)
        {
            return !(other is null) && base.Equals(other) && DefaultValue == other.DefaultValue && EnableUnidentifiedState == other.EnableUnidentifiedState;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, DefaultValue, EnableUnidentifiedState);
        }

        /// <summary>
        /// EqualityComparer.Default returns true for two nulls and false when only one operand is
        /// null; otherwise it calls the typed Equals.
        /// </summary>
        public static bool operator ==(CheckboxFieldModel? left, CheckboxFieldModel? right)
        {
            return EqualityComparer<CheckboxFieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(CheckboxFieldModel? left, CheckboxFieldModel? right)
        {
            return !(left == right);
        }

    }
}
