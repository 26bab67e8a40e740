/*
 * Holds a toggle field's answer as a string rather than a bool, so its state is whatever text the
 * caller stores.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class ToggleAnswerModel : AnswerModel, IEquatable<ToggleAnswerModel>
    {
        public ToggleAnswerModel(Guid fieldId, string value) : base(fieldId) =>
            Value = value;

        private ToggleAnswerModel(ToggleAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new ToggleAnswerModel(this);

        public string Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Casts without conversion: a boxed bool throws InvalidCastException, so callers must pass
        /// the string form.
        /// </summary>
        public override void SetValue(object value) => Value = (string)value;

        public override bool Equals(object obj) => Equals(obj as ToggleAnswerModel);

        /// <summary>
        /// An answer of another type becomes null through as and compares unequal, even with the
        /// same FieldId.
        /// </summary>
        public override bool Equals(AnswerModel obj) => Equals(obj as ToggleAnswerModel);

        /// <summary>
        /// Ordinal comparison, so "A" and "a" are different answers.
        /// </summary>
        public bool Equals(ToggleAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;

        public override int GetHashCode() => HashCode.Combine(nameof(ToggleAnswerModel), FieldId, Value);

        public static bool operator ==(ToggleAnswerModel left, ToggleAnswerModel right) => EqualityComparer<ToggleAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(ToggleAnswerModel left, ToggleAnswerModel right) => !(left == right);
    }
}
