/*
 * Models a predicate that ties a regular-expression pattern to one field by its id, with copy,
 * apply and value equality over those two properties, plus a validator that requires both.
 */
using FluentValidation;
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates
{
    public class RegularExpressionModel : PredicateModel, IEquatable<RegularExpressionModel>
    {
        public RegularExpressionModel()
        {

        }

        /// <summary>
        /// Strings are immutable, so sharing the Pattern reference is enough for a deep copy.
        /// </summary>
        public RegularExpressionModel(RegularExpressionModel other) : base(other)
        {
            Pattern = other.Pattern;
            FieldId = other.FieldId;
        }

        public Guid FieldId { get; set; }
        public string? Pattern { get; set; }

        public override void Apply(PredicateModel applyFrom)
        {
            // Apply overwrites this instance's properties in place from another instance of the
            // same type; any other predicate type throws before anything is changed.
            if (applyFrom is not RegularExpressionModel other)
            {
                throw new ArgumentException("Types do not match.", nameof(applyFrom));
            }

            Pattern = other.Pattern;
            FieldId = other.FieldId;
        }

        public override PredicateModel DeepCopy()
        {
            return new RegularExpressionModel(this);
        }

        public override bool Equals(PredicateModel? other)
        {
            return Equals(other as RegularExpressionModel);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as RegularExpressionModel);
        }

        public bool Equals(RegularExpressionModel? other)
        {
            // Pattern is compared with string ==, which is ordinal and case-sensitive, so "a+" and
            // "A+" are not equal.
            return !(other is null) && FieldId.Equals(other.FieldId) && Pattern == other.Pattern;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), FieldId, Pattern);
        }

        public override bool ReferencesFieldId(Guid fieldId)
        {
            // True only when this predicate targets exactly the given field id.
            return FieldId == fieldId;
        }

        public static bool operator ==(RegularExpressionModel? left, RegularExpressionModel? right)
        {
            return EqualityComparer<RegularExpressionModel>.Default.Equals(left, right);
        }

        public static bool operator !=(RegularExpressionModel? left, RegularExpressionModel? right)
        {
            return !(left == right);
        }
    }

    public class RegularExpressionModelValidator : AbstractValidator<RegularExpressionModel>
    {
        public RegularExpressionModelValidator()
        {
            RuleFor(x => x.FieldId)
                .NotEmpty();
            // NotEmpty rejects null, empty and whitespace-only patterns; it does not check that
            // the pattern parses as a regular expression.
            RuleFor(x => x.Pattern)
                .NotEmpty();
        }
    }
}
