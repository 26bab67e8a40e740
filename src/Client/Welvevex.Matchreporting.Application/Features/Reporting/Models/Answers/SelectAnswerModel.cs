/*
 * Holds the options picked in a multi-select field as a sequence of strings. The constructor
 * rejects null but keeps the given sequence without copying; DeepCopy snapshots it into an array.
 * Equality and hashing are order-sensitive, so ["a","b"] and ["b","a"] differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class SelectAnswerModel : AnswerModel, IEquatable<SelectAnswerModel>
    {
        public SelectAnswerModel(Guid fieldId, IEnumerable<string> value) : base(fieldId) =>
            Value = value ?? throw new ArgumentNullException(nameof(value));

        /// <summary>
        /// Strings are immutable, so copying the array of references is a full copy.
        /// </summary>
        private SelectAnswerModel(SelectAnswerModel other) : this(other.FieldId, other.Value.ToArray())
        {
        }

        public override AnswerModel DeepCopy() => new SelectAnswerModel(this);

        public IEnumerable<string> Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Keeps the reference as given, so later changes to that collection show through Value.
        /// </summary>
        public override void SetValue(object value) => Value = (IEnumerable<string>)value;

        public override bool Equals(object obj) => Equals(obj as SelectAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as SelectAnswerModel);

        public bool Equals(SelectAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value.SequenceEqual(other.Value);

        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(nameof(SelectAnswerModel));
            hash.Add(FieldId);
            // A null Value hashes like an empty selection.
            foreach (var item in Value ?? Enumerable.Empty<string>())
                hash.Add(item);
            return hash.ToHashCode();
        }

        public static bool operator ==(SelectAnswerModel left, SelectAnswerModel right) => EqualityComparer<SelectAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(SelectAnswerModel left, SelectAnswerModel right) => !(left == right);
    }
}
