/*
 * Describes a whole-number field with optional bounds, a step and an optional default, on top of
 * the shared field data. The copy constructor copies those four values along with the base fields,
 * and DeepCopy relies on it. Equals(object), Equals(FieldModel) and == all route into the typed
 * Equals.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public sealed class IntFieldModel : FieldModel, IEquatable<IntFieldModel>
    {
        public IntFieldModel()
        {

        }

        public IntFieldModel(IntFieldModel other) : base(other)
        {
            MinValue = other.MinValue;
            MaxValue = other.MaxValue;
            Step = other.Step;
            DefaultValue = other.DefaultValue;
        }

        /// <summary>
        /// Null leaves that bound open; this class does not compare the bounds with each other or
        /// with DefaultValue.
        /// </summary>
        public int? MinValue { get; set; }

        public int? MaxValue { get; set; }

        /// <summary>
        /// A new field steps by 1.
        /// </summary>
        public int Step { get; set; } = 1;

        public int? DefaultValue { get; set; }

        public static IntFieldModel CreateDefault()
        {
            return new IntFieldModel();
        }

        public override FieldModel DeepCopy()
        {
            return new IntFieldModel(this);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as IntFieldModel);
        }

        public override bool Equals(FieldModel? obj)
        {
            return Equals(obj as IntFieldModel);
        }

        public bool Equals(IntFieldModel? other)
        {
            return !(other is null) && base.Equals(other) && MinValue == other.MinValue && MaxValue == other.MaxValue && Step == other.Step && DefaultValue == other.DefaultValue;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, MinValue, MaxValue, Step, DefaultValue);
        }

        /// <summary>
        /// Two null operands compare equal and a single null gives false, because
        /// EqualityComparer.Default checks for nulls before calling the typed Equals.
        /// </summary>
        public static bool operator ==(IntFieldModel left, IntFieldModel right)
        {
            return EqualityComparer<IntFieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(IntFieldModel left, IntFieldModel right)
        {
            return !(left == right);
        }
    }
}
