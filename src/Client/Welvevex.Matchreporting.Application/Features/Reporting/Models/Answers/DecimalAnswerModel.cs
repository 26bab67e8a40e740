/*
 * Holds an optional decimal answer for one field, copied by value in DeepCopy and compared by
 * FieldId and numeric Value.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class DecimalAnswerModel : AnswerModel, IEquatable<DecimalAnswerModel>
    {
        public DecimalAnswerModel(Guid fieldId, decimal? value) : base(fieldId) =>
            Value = value;

        private DecimalAnswerModel(DecimalAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new DecimalAnswerModel(this);

        public decimal? Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// The cast unboxes, so it needs a boxed decimal: SetValue(5) passes a boxed int and throws
        /// InvalidCastException; null clears Value.
        /// </summary>
        public override void SetValue(object value) => Value = (decimal?)value;

        public override bool Equals(object obj) => Equals(obj as DecimalAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as DecimalAnswerModel);

        /// <summary>
        /// Decimal equality is numeric, so 1.0m and 1.00m are equal despite their different scale.
        /// </summary>
        public bool Equals(DecimalAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;

        /// <summary>
        /// Hash input is the type name, FieldId and Value.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(nameof(DecimalAnswerModel), FieldId, Value);

        public static bool operator ==(DecimalAnswerModel left, DecimalAnswerModel right) => EqualityComparer<DecimalAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(DecimalAnswerModel left, DecimalAnswerModel right) => !(left == right);
    }
}
