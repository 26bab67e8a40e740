/*
 * Describes a file-upload field: an optional limit on the number of files, two size limits and a
 * list of accepted MIME types, on top of the shared field data. DeepCopy goes through the copy
 * constructor, which gives the copy its own list. Every equality path ends in the typed Equals,
 * which compares the limits and the MIME types in order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public sealed class FileFieldModel : FieldModel, IEquatable<FileFieldModel>
    {
        public FileFieldModel()
        {

        }

        public FileFieldModel(FileFieldModel other) : base(other)
        {
            MaxAllowedFiles = other.MaxAllowedFiles;
            MaxAllowedFileSize = other.MaxAllowedFileSize;
            MaxAllowedFileSizeVideos = other.MaxAllowedFileSizeVideos;
            // ToList builds a new List, so edits to the copy's types leave the source untouched;
            // the copy's list is a List, not an ObservableCollection.
            AllowedMimeTypes = other.AllowedMimeTypes.ToList();
        }

        /// <summary>
        /// 1 to X
        /// </summary>
        public int? MaxAllowedFiles { get; set; }

        /// <summary>
        /// Max allowed file size
        /// </summary>
        public long MaxAllowedFileSize { get; set; }

        /// <summary>
        /// Max allowed file size for videos
        /// </summary>
        public long MaxAllowedFileSizeVideos { get; set; }


        public IList<string> AllowedMimeTypes { get; set; } = new ObservableCollection<string>();

        public static FileFieldModel CreateDefault()
        {
            return new FileFieldModel();
        }

        public override FieldModel DeepCopy()
        {
            return new FileFieldModel(this);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FileFieldModel);
        }

        public override bool Equals(FieldModel? obj)
        {
            return Equals(obj as FileFieldModel);
        }

        public bool Equals(FileFieldModel? other)
        {
            // SequenceEqual is order-sensitive: ["image/png", "video/mp4"] does not equal the same
            // two types in reverse order.
            return !(other is null) && base.Equals(other) && MaxAllowedFiles == other.MaxAllowedFiles && MaxAllowedFileSize == other.MaxAllowedFileSize && MaxAllowedFileSizeVideos == other.MaxAllowedFileSizeVideos && AllowedMimeTypes.SequenceEqual(other.AllowedMimeTypes);
        }

        public override int GetHashCode()
        {
            // Aggregate folds each type into a running hash that starts at 0, e.g.
            // Combine(Combine(0, a), b), so the order of the types changes the hash and an empty
            // list contributes 0.
            return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, MaxAllowedFiles, MaxAllowedFileSize, MaxAllowedFileSizeVideos, AllowedMimeTypes.Aggregate(0, HashCode.Combine));
        }

        public static bool operator ==(FileFieldModel? left, FileFieldModel? right)
        {
            return EqualityComparer<FileFieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(FileFieldModel? left, FileFieldModel? right)
        {
            return !(left == right);
        }
    }
}
