/*
 * Holds the file descriptors attached to one field. The constructor rejects null and snapshots the
 * input into a list, and DeepCopy also deep-copies each descriptor, so a copy shares no descriptor
 * objects. Equality and hashing walk the descriptors in order, so the same files in another order
 * are a different answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class FileAnswerModel : AnswerModel, IEquatable<FileAnswerModel>
    {
        public FileAnswerModel(Guid fieldId, IEnumerable<FileDescriptorModel> value) : base(fieldId) =>
            Value = value != null ? value.ToList() : throw new ArgumentNullException(nameof(value));

        /// <summary>
        /// Each descriptor is copied through its own DeepCopy before the main constructor lists
        /// them.
        /// </summary>
        private FileAnswerModel(FileAnswerModel other) : this(other.FieldId, other.Value.Select(p => p.DeepCopy()).ToArray())
        {
        }

        public override AnswerModel DeepCopy() => new FileAnswerModel(this);

        public IEnumerable<FileDescriptorModel> Value { get; set; }

        public override object GetValue() => Value;

        /// <summary>
        /// Stores the given sequence as is, without the list snapshot the constructor takes.
        /// </summary>
        public override void SetValue(object value) => Value = (IEnumerable<FileDescriptorModel>)value;

        public override bool Equals(object obj) => Equals(obj as FileAnswerModel);

        public override bool Equals(AnswerModel obj) => Equals(obj as FileAnswerModel);

        public bool Equals(FileAnswerModel other) =>
            other is not null &&
            FieldId.Equals(other.FieldId) &&
            Value.SequenceEqual(other.Value);

        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(nameof(FileAnswerModel));
            hash.Add(FieldId);
            // A null Value hashes like an empty one.
            foreach (var item in Value ?? Enumerable.Empty<FileDescriptorModel>())
                hash.Add(item);
            return hash.ToHashCode();
        }

        public static bool operator ==(FileAnswerModel left, FileAnswerModel right) => EqualityComparer<FileAnswerModel>.Default.Equals(left, right);
        public static bool operator !=(FileAnswerModel left, FileAnswerModel right) => !(left == right);
    }
}
