/*
 * Immutable description of one stored file: its id, content type, byte size, filename and
 * per-report file number. The constructor rejects a null content type and any size that is zero or
 * negative. Equality, hashing and the == and != operators all compare the same five values.
 * DeepCopy goes through the public constructor, so copies are checked the same way as originals.
 */
using System;
using System.Collections.Generic;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public class FileDescriptorModel : IEquatable<FileDescriptorModel>, IDeepCopy<FileDescriptorModel>
    {
        public FileDescriptorModel(Guid fileId, string contentType, long size, string filename, int filenumber)
        {
            FileId = fileId;
            ContentType = contentType ?? throw new ArgumentNullException(nameof(contentType));
            Size = size;
            // The size check runs after the assignment, but the throw still prevents the object
            // from being created. A size of 0 is rejected, so an empty file cannot be described.
            // Filename and filenumber are not checked.
            if (size <= 0)
                throw new ArgumentOutOfRangeException(nameof(size));
            Filename = filename;
            Filenumber = filenumber;
        }

        /// <summary>
        /// Chaining to the public constructor runs its null and size checks again on the copy.
        /// </summary>
        private FileDescriptorModel(FileDescriptorModel other) : this(other.FileId, other.ContentType, other.Size, other.Filename, other.Filenumber)
        {
        }

        public Guid FileId { get; }

        public string ContentType { get; }

        public long Size { get; }

        public string Filename { get; }

        public int Filenumber { get; }

        public FileDescriptorModel DeepCopy() => new(this);

        public override bool Equals(object obj) => Equals(obj as FileDescriptorModel);

        public bool Equals(FileDescriptorModel other) =>
            other is not null &&
            FileId.Equals(other.FileId) &&
            ContentType == other.ContentType &&
            Size == other.Size &&
            Filename == other.Filename &&
            Filenumber == other.Filenumber;

        /// <summary>
        /// The hash uses the same five values as Equals, so instances that compare equal also hash
        /// equal.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(FileId, ContentType, Size, Filename, Filenumber);

        /// <summary>
        /// The default comparer treats two nulls as equal and a single null as unequal before it
        /// calls Equals, so neither operand needs a null check.
        /// </summary>
        public static bool operator ==(FileDescriptorModel left, FileDescriptorModel right) => EqualityComparer<FileDescriptorModel>.Default.Equals(left, right);
        public static bool operator !=(FileDescriptorModel left, FileDescriptorModel right) => !(left == right);
    }
}
