/*
 * Describes a date field with an optional default date, built on the shared field data. DeepCopy
 * clones the field through the copy constructor. Equals(object), Equals(FieldModel) and == all end
 * in the typed Equals, so a date field does not equal a field of another kind, even one with the
 * same id.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public sealed class DateFieldModel : FieldModel, IEquatable<DateFieldModel>
    {
        public DateFieldModel()
        {

        }

        public DateFieldModel(DateFieldModel other) : base(other)
        {
            DefaultValue = other.DefaultValue;
        }


        /// <summary>
        /// Null means no preset date. DateTime equality compares ticks only, so two values that
        /// differ only in Kind count as equal.
        /// </summary>
        public DateTime? DefaultValue { get; set; }

        public static DateFieldModel CreateDefault()
        {
            return new DateFieldModel();
        }

        public override FieldModel DeepCopy()
        {
            return new DateFieldModel(this);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as DateFieldModel);
        }

        public override bool Equals(FieldModel? obj)
        {
            return Equals(obj as DateFieldModel);
        }

        public bool Equals(DateFieldModel? other)
        {
            return !(other is null) && base.Equals(other) && DefaultValue == other.DefaultValue;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, DefaultValue);
        }

        public static bool operator ==(DateFieldModel left, DateFieldModel right)
        {
            return EqualityComparer<DateFieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(DateFieldModel left, DateFieldModel right)
        {
            return !(left == right);
        }
    }
}
