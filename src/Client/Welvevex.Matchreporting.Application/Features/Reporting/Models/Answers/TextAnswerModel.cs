/*
 * Holds a string answer for one field; DeepCopy shares the immutable string, and equality compares
 * FieldId and Value.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class TextAnswerModel : AnswerModel, IEquatable<TextAnswerModel>
    {
        public TextAnswerModel(Guid fieldId, string value) : base(fieldId) =>
            Value = value;

        private TextAnswerModel(TextAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new TextAnswerModel(this);

        public string Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Throws InvalidCastException on anything but a string or null.
        /// </summary>
        public override void SetValue(object value) => Value = (string)value;

        public override bool Equals(object obj) => Equals(obj as TextAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as TextAnswerModel);

        /// <summary>
        /// Comparison is ordinal, so case or a trailing space makes two answers unequal: "ok" and
        /// "ok " differ.
        /// </summary>
        public bool Equals(TextAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;


        /// <summary>
        /// Equal answers share FieldId and Value, so they always hash alike, as Equals requires.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(nameof(TextAnswerModel), FieldId, Value);

        public static bool operator ==(TextAnswerModel left, TextAnswerModel right) => EqualityComparer<TextAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(TextAnswerModel left, TextAnswerModel right) => !(left == right);
    }
}
