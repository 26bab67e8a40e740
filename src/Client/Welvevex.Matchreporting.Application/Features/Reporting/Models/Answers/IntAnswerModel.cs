/*
 * Holds an optional whole-number answer for one field; copies, equality and hashing all work on
 * FieldId and Value, with the type name mixed into the hash.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class IntAnswerModel : AnswerModel, IEquatable<IntAnswerModel>
    {
        public IntAnswerModel(Guid fieldId, int? value) : base(fieldId) =>
            Value = value;

        private IntAnswerModel(IntAnswerModel other) : this(other.FieldId, other.Value)
        {
        }

        public override AnswerModel DeepCopy() => new IntAnswerModel(this);

        public int? Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Only a boxed int or null is accepted; a boxed long such as 5L throws
        /// InvalidCastException even though the number fits.
        /// </summary>
        public override void SetValue(object value) => Value = (int?)value;

        public override bool Equals(object obj) => Equals(obj as IntAnswerModel);

        /// <summary>
        /// An answer of any other subclass becomes null through as and so compares unequal.
        /// </summary>
        public override bool Equals(AnswerModel obj) => Equals(obj as IntAnswerModel);

        public bool Equals(IntAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value == other.Value;

        public override int GetHashCode() => HashCode.Combine(nameof(IntAnswerModel), FieldId, Value);

        public static bool operator ==(IntAnswerModel left, IntAnswerModel right) => EqualityComparer<IntAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(IntAnswerModel left, IntAnswerModel right) => !(left == right);
    }
}
