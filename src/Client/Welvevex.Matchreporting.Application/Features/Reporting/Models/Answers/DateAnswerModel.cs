/*
 * Holds an optional date-time answer for one field; DateTime is a struct, so DeepCopy yields a
 * fully independent copy.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class DateAnswerModel : AnswerModel, IEquatable<DateAnswerModel>
    {
        public DateAnswerModel(Guid fieldId, DateTime? value) : base(fieldId) =>
            Value = value;

        private DateAnswerModel(DateAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new DateAnswerModel(this);

        public DateTime? Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Unboxing needs an exact DateTime: a boxed DateTimeOffset or a string throws
        /// InvalidCastException, while null clears Value.
        /// </summary>
        public override void SetValue(object value) => Value = (DateTime?)value;

        public override bool Equals(object obj) => Equals(obj as DateAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as DateAnswerModel);

        /// <summary>
        /// DateTime equality compares ticks only, so a UTC and a local value with the same ticks
        /// count as equal.
        /// </summary>
        public bool Equals(DateAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;

        /// <summary>
        /// The type name goes into the hash together with FieldId and Value.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(nameof(DateAnswerModel), FieldId, Value);

        public static bool operator ==(DateAnswerModel left, DateAnswerModel right) => EqualityComparer<DateAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(DateAnswerModel left, DateAnswerModel right) => !(left == right);
    }
}
