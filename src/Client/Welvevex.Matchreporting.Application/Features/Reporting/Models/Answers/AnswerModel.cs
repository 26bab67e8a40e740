/*
 * Abstract base for one field's answer: FieldId is fixed at construction, and each subclass
 * supplies a deep copy, untyped value access, and its own equality and hashing.
 */
using System;
using System.Text.Json.Serialization;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers
{
    public abstract class AnswerModel : IDeepCopy<AnswerModel>, IEquatable<AnswerModel>
    {
        public abstract AnswerModel DeepCopy();

        public abstract object GetValue();
        public abstract void SetValue(object value);

        public abstract override bool Equals(object other);

        public abstract override int GetHashCode();

        [JsonConstructor]
        public AnswerModel(Guid fieldId) =>
            FieldId = fieldId;

        public Guid FieldId { get; }

        /// <summary>
        /// Every subclass overrides this to also require the same concrete type and an equal Value.
        /// </summary>
        public virtual bool Equals(AnswerModel other) => other?.FieldId.Equals(FieldId) ?? false;
    }
}
