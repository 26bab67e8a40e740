/*
 * Holds an optional time span answer for one field, compared and hashed by FieldId and Value.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class TimeAnswerModel : AnswerModel, IEquatable<TimeAnswerModel>
    {
        public TimeAnswerModel(Guid fieldId, TimeSpan? value) : base(fieldId) =>
            Value = value;

        private TimeAnswerModel(TimeAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        /// <summary>
        /// TimeSpan is a struct, so the copy shares nothing with the original.
        /// </summary>
        public override AnswerModel DeepCopy() => new TimeAnswerModel(this);

        public TimeSpan? Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Needs a boxed TimeSpan or null; a boxed DateTime throws InvalidCastException.
        /// </summary>
        public override void SetValue(object value) => Value = (TimeSpan?)value;

        public override bool Equals(object obj) => Equals(obj as TimeAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as TimeAnswerModel);

        /// <summary>
        /// TimeSpan equality compares ticks, so 90 minutes and 1 hour 30 minutes are the same
        /// answer.
        /// </summary>
        public bool Equals(TimeAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;

        public override int GetHashCode() => HashCode.Combine(nameof(TimeAnswerModel), FieldId, Value);

        /// <summary>
        /// Both operands null compare equal; exactly one null compares unequal.
        /// </summary>
        public static bool operator ==(TimeAnswerModel left, TimeAnswerModel right) => EqualityComparer<TimeAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(TimeAnswerModel left, TimeAnswerModel right) => !(left == right);
    }
}
