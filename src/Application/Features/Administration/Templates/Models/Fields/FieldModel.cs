/*
 * Abstract base for template fields: it holds the id, label and placeholder that subclasses share.
 * It declares DeepCopy and Equals(object) abstract, so each subclass must supply them. Subclass
 * copy constructors chain into the protected copy constructor, and subclass typed Equals methods
 * call this class's Equals for the shared fields.
 */
using Welvevex.Matchreporting.Core.Contracts;
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public abstract class FieldModel : IDeepCopy<FieldModel>, IEquatable<FieldModel>
    {
        /// <summary>
        /// Each new field gets a fresh Guid, so two separately created fields with the same label
        /// do not compare equal.
        /// </summary>
        public Guid FieldId { get; set; } = Guid.NewGuid();
        public string Label { get; set; } = "Feld 1";

        protected FieldModel()
        {
            FieldId = Guid.NewGuid();
        }

        /// <summary>
        /// Keeps the source's FieldId, so a deep copy still equals its source.
        /// </summary>
        protected FieldModel(FieldModel other)
        {
            FieldId = other.FieldId;
            Label = other.Label;
            Placeholder = other.Placeholder;
        }

        public string? Placeholder { get; set; }

        public virtual bool Equals(FieldModel? other)
        {
            return other is not null && FieldId.Equals(other.FieldId) && Label == other.Label && Placeholder == other.Placeholder;
        }
        public override int GetHashCode()
        {
            return HashCode.Combine(FieldId, Label, Placeholder);
        }
        public static bool operator ==(FieldModel? left, FieldModel? right)
        {
            return EqualityComparer<FieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(FieldModel? left, FieldModel? right)
        {
            return !(left == right);
        }
        public abstract FieldModel DeepCopy();

        public abstract override bool Equals(object? obj);
    }
}
