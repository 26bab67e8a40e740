/*
 * Holds the chosen option of a radio field as a string, which may be null. Strings are immutable,
 * so DeepCopy can share the reference.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class RadioAnswerModel : AnswerModel, IEquatable<RadioAnswerModel>
    {
        public RadioAnswerModel(Guid fieldId, string value) : base(fieldId) =>
            Value = value;

        private RadioAnswerModel(RadioAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new RadioAnswerModel(this);

        public string Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// A non-string argument throws InvalidCastException; null is stored as is.
        /// </summary>
        public override void SetValue(object value) => Value = (string)value;

        public override bool Equals(object obj) => Equals(obj as RadioAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as RadioAnswerModel);

        /// <summary>
        /// String == is ordinal and case-sensitive, so "A" and "a" are different answers; two null
        /// values are equal.
        /// </summary>
        public bool Equals(RadioAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;


        public override int GetHashCode() => HashCode.Combine(nameof(RadioAnswerModel), FieldId, Value);

        /// <summary>
        /// The default comparer handles nulls: two null references are equal, one null against an
        /// instance is not.
        /// </summary>
        public static bool operator ==(RadioAnswerModel left, RadioAnswerModel right) => EqualityComparer<RadioAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(RadioAnswerModel left, RadioAnswerModel right) => !(left == right);
    }
}
