/*
 * Holds a nullable bool answer for one field, with a private copy constructor behind DeepCopy and
 * value equality over FieldId and Value. Both inherited Equals overloads cast with as and defer to
 * the typed one, so an answer of another subclass, or null, is never equal, even with the same
 * FieldId.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class CheckboxAnswerModel : AnswerModel, IEquatable<CheckboxAnswerModel>
    {
        public CheckboxAnswerModel(Guid fieldId, bool? value) : base(fieldId) =>
            Value = value;

        private CheckboxAnswerModel(CheckboxAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new CheckboxAnswerModel(this);

        public bool? Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Null clears the value; a boxed value that is not a bool throws InvalidCastException.
        /// </summary>
        public override void SetValue(object value) => Value = (bool?)value;

        public override bool Equals(object obj) => Equals(obj as CheckboxAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as CheckboxAnswerModel);

        public bool Equals(CheckboxAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;

        public override int GetHashCode() => HashCode.Combine(nameof(CheckboxAnswerModel), FieldId, Value);

        public static bool operator ==(CheckboxAnswerModel left, CheckboxAnswerModel right) => EqualityComparer<CheckboxAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(CheckboxAnswerModel left, CheckboxAnswerModel right) => !(left == right);
    }
}
