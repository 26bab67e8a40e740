/*
 * Describes a rule that hides a set of fields, named by their Guids, when a predicate holds.
 * Copies duplicate the Guid list and deep-copy the predicate. Equality and hashing follow the
 * Guids in order plus the predicate. The validator requires at least one field and checks the
 * predicate through its own validator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules
{
    public class InvisibilityRuleModel : IDeepCopy<InvisibilityRuleModel>, IEquatable<InvisibilityRuleModel>
    {
        public InvisibilityRuleModel()
        {
            InvisibleFields = new List<Guid>();
        }

        public InvisibilityRuleModel(InvisibilityRuleModel other)
        {
            // ToList makes a new list and Guids are values, so the copy's field list is
            // independent; a null predicate stays null through the ?. call.
            InvisibleFields = other.InvisibleFields.ToList();
            InvisibleWhen = other.InvisibleWhen?.DeepCopy();
        }

        public IList<Guid> InvisibleFields { get; set; }

        public PredicateModel InvisibleWhen { get; set; }

        public InvisibilityRuleModel DeepCopy() => new(this);

        public override bool Equals(object obj) => Equals(obj as InvisibilityRuleModel);

        /// <summary>
        /// EqualityComparer handles a null predicate on either side, so two rules with no predicate
        /// and the same Guids in the same order compare equal.
        /// </summary>
        public bool Equals(InvisibilityRuleModel other) => other != null &&
                                                           InvisibleFields.SequenceEqual(other.InvisibleFields) &&
                                                           EqualityComparer<PredicateModel>.Default.Equals(InvisibleWhen, other.InvisibleWhen);

        public override int GetHashCode() => HashCode.Combine(InvisibleFields.Aggregate(0, HashCode.Combine), InvisibleWhen);

        public static bool operator ==(InvisibilityRuleModel left, InvisibilityRuleModel right) => EqualityComparer<InvisibilityRuleModel>.Default.Equals(left, right);

        public static bool operator !=(InvisibilityRuleModel left, InvisibilityRuleModel right) => !(left == right);
    }

    public class InvisibilityRuleModelValidator : AbstractValidator<InvisibilityRuleModel>
    {
        public InvisibilityRuleModelValidator()
        {
            RuleFor(x => x.InvisibleFields).NotEmpty();

            RuleFor(x => x.InvisibleWhen).SetValidator(new PredicateModelValidator());
        }
    }
}
