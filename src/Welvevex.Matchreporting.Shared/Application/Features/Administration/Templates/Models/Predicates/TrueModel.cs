/*
 * Represents a predicate that holds no data of its own, so every operation depends only on type:
 * Apply only checks that the source is also a TrueModel, copying goes through the base copy
 * constructor, and any two non-null instances compare equal.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates
{
    public class TrueModel : PredicateModel, IEquatable<TrueModel>
    {
        public TrueModel()
        {

        }

        public TrueModel(PredicateModel other) : base(other)
        {
        }

        public override void Apply(PredicateModel applyFrom)
        {
            if (applyFrom is not TrueModel)
            {
                throw new ArgumentException("Types do not match.", nameof(applyFrom));
            }
        }

        public override PredicateModel DeepCopy()
        {
            return new TrueModel(this);
        }

        /// <summary>
        /// Holds no field id, so the result is false for every input.
        /// </summary>
        public override bool ReferencesFieldId(Guid fieldId)
        {
            return false;
        }

        public override bool Equals(PredicateModel? other)
        {
            return Equals(other as TrueModel);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as TrueModel);
        }

        public bool Equals(TrueModel? other)
        {
            // There are no properties to compare, so any non-null TrueModel matches; GetHashCode
            // returns the same value for every instance to stay consistent with this.
            return !(other is null);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(nameof(TrueModel));
        }

        public static bool operator ==(TrueModel? left, TrueModel? right)
        {
            return EqualityComparer<TrueModel>.Default.Equals(left, right);
        }

        public static bool operator !=(TrueModel? left, TrueModel? right)
        {
            return !(left == right);
        }
    }
}
