/*
 * Describes a decimal field with optional bounds, a step and an optional default, on top of the
 * shared field data. The copy constructor copies all four values plus the base fields, and
 * DeepCopy uses it. The typed Equals decides every equality check, comparing the base fields
 * before the numeric settings.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public sealed class DecimalFieldModel : FieldModel, IEquatable<DecimalFieldModel>
    {
        public DecimalFieldModel()
        {

        }

        public DecimalFieldModel(DecimalFieldModel other) : base(other)
        {
            MinValue = other.MinValue;
            MaxValue = other.MaxValue;
            Step = other.Step;
            DefaultValue = other.DefaultValue;
        }

        /// <summary>
        /// Null leaves the lower bound open; nothing in this class checks MinValue against MaxValue
        /// or DefaultValue.
        /// </summary>
        public decimal? MinValue { get; set; }

        public decimal? MaxValue { get; set; }

        /// <summary>
        /// A new field steps by 0.5. Decimal equality ignores scale, so 0.5m and 0.50m compare
        /// equal in Equals.
        /// </summary>
        public decimal Step { get; set; } = 0.5m;

        public decimal? DefaultValue { get; set; }

        public static DecimalFieldModel CreateDefault()
        {
            return new DecimalFieldModel();
        }

        public override FieldModel DeepCopy()
        {
            return new DecimalFieldModel(this);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as DecimalFieldModel);
        }

        public override bool Equals(FieldModel? obj)
        {
            return Equals(obj as DecimalFieldModel);
        }

        public bool Equals(DecimalFieldModel? other)
        {
            return !(other is null) && base.Equals(other) && MinValue == other.MinValue && MaxValue == other.MaxValue && Step == other.Step && DefaultValue == other.DefaultValue;
        }

        /// <summary>
        /// Covers every value that Equals compares, so equal fields give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, MinValue, MaxValue, Step, DefaultValue);
        }

        public static bool operator ==(DecimalFieldModel left, DecimalFieldModel right)
        {
            return EqualityComparer<DecimalFieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(DecimalFieldModel left, DecimalFieldModel right)
        {
            return !(left == right);
        }
    }
}
