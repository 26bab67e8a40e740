/*
 * Describes one question of a template: its text, previous-answer settings, a field set, a list of
 * fields and the rules that hide or validate them. Copies go deep through each child's DeepCopy
 * but keep QuestionId, so a copy compares equal to its source until edited. Equality checks every
 * member, with lists compared in order, and the hash mixes the same members. Apply instead
 * overwrites this instance in place by reference. The validator checks the text, the description
 * and each child through its own validator.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules;
using Welvevex.Matchreporting.Core.Contracts;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models
{
    public class QuestionModel : IDeepCopy<QuestionModel>, IEquatable<QuestionModel>
    {
        public QuestionModel()
        {
            // Each new question gets a fresh identifier; only the copy constructor and Apply carry
            // an existing one over.
            QuestionId = Guid.NewGuid();
            Fields = new List<FieldModel>();
            InvisibilityRules = new List<InvisibilityRuleModel>();
            ValidationRules = new List<ValidationRuleModel>();
        }

        public QuestionModel(QuestionModel other)
        {
            QuestionId = other.QuestionId;
            Text = other.Text;
            Description = other.Description;
            EnableTeamRatingReview = other.EnableTeamRatingReview;
            ShowNPreviousAnswers = other.ShowNPreviousAnswers;
            PreviousAnswersTarget = other.PreviousAnswersTarget;
            // FieldSet is dereferenced without a null check, so the source needs a field set, such
            // as the one CreateDefault assigns.
            FieldSet = other.FieldSet.DeepCopy();
            Fields = other.Fields.Select(p => p.DeepCopy()).ToList();
            InvisibilityRules = other.InvisibilityRules.Select(p => p.DeepCopy()).ToList();
            ValidationRules = other.ValidationRules.Select(p => p.DeepCopy()).ToList();
        }

        public Guid QuestionId { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public bool EnableTeamRatingReview { get; set; }

        public int ShowNPreviousAnswers { get; set; }

        public TargetMatch PreviousAnswersTarget { get; set; }

        public FieldSetModel FieldSet { get; set; }

        public IList<FieldModel> Fields { get; set; }

        public IList<InvisibilityRuleModel> InvisibilityRules { get; set; }

        public IList<ValidationRuleModel> ValidationRules { get; set; }

        /// <summary>
        /// Fields is filled by a collection initializer that adds to the list the parameterless
        /// constructor created.
        /// </summary>
        public static QuestionModel CreateDefault() => new()
        {
            Text = "Neue Frage",
            FieldSet = SimpleFieldSetModel.CreateDefault(),
            Fields =
            {
                TextFieldModel.CreateDefault()
            }
        };

        public QuestionModel DeepCopy() => new(this);

        public override bool Equals(object obj) => Equals(obj as QuestionModel);

        public bool Equals(QuestionModel other)
        {
            // The overloaded == resolves a null side through EqualityComparer without calling
            // Equals, so this check does not recurse.
            if (other == null) return false;

            // All ten members must match; the three lists need equal items in the same order,
            // since SequenceEqual walks them pairwise.
            return QuestionId.Equals(other.QuestionId) &&
                   Text == other.Text &&
                   Description == other.Description &&
                   EnableTeamRatingReview == other.EnableTeamRatingReview &&
                   ShowNPreviousAnswers == other.ShowNPreviousAnswers &&
                   PreviousAnswersTarget == other.PreviousAnswersTarget &&
                   FieldSet == other.FieldSet &&
                   Fields.SequenceEqual(other.Fields) &&
                   InvisibilityRules.SequenceEqual(other.InvisibilityRules) &&
                   ValidationRules.SequenceEqual(other.ValidationRules);
        }

        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            hashCode.Add(QuestionId);
            hashCode.Add(Text);
            hashCode.Add(Description);
            hashCode.Add(EnableTeamRatingReview);
            hashCode.Add(ShowNPreviousAnswers);
            hashCode.Add(PreviousAnswersTarget);
            hashCode.Add(FieldSet);
            // Lists are folded to one int in order so the hash agrees with the order-sensitive
            // SequenceEqual; an empty list folds to its seed 0.
            hashCode.Add(Fields.Aggregate(0, HashCode.Combine));
            hashCode.Add(InvisibilityRules.Aggregate(0, HashCode.Combine));
            hashCode.Add(ValidationRules.Aggregate(0, HashCode.Combine));
            return hashCode.ToHashCode();
        }

        public static bool operator ==(QuestionModel left, QuestionModel right) => EqualityComparer<QuestionModel>.Default.Equals(left, right);

        public static bool operator !=(QuestionModel left, QuestionModel right) => !(left == right);

        /// <summary>
        /// Assigns references instead of copying, so afterwards this question and other share the
        /// same field set and list instances, and edits through either show in both; pass
        /// other.DeepCopy() to keep them apart.
        /// </summary>
        public void Apply(QuestionModel other)
        {
            QuestionId = other.QuestionId;
            Text = other.Text;
            Description = other.Description;
            EnableTeamRatingReview = other.EnableTeamRatingReview;
            ShowNPreviousAnswers = other.ShowNPreviousAnswers;
            PreviousAnswersTarget = other.PreviousAnswersTarget;
            FieldSet = other.FieldSet;
            Fields = other.Fields;
            InvisibilityRules = other.InvisibilityRules;
            ValidationRules = other.ValidationRules;
        }
    }

    public class QuestionModelValidator : AbstractValidator<QuestionModel>
    {
        public QuestionModelValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text, while MaximumLength lets a
            // null description pass.
            RuleFor(x => x.Text).NotEmpty();
            RuleFor(x => x.Description).MaximumLength(500);
            RuleFor(x => x.FieldSet).SetValidator(new FieldSetModelValidator());
            // RuleForEach runs the child validator on each item, so failures are reported per item
            // of the list.
            RuleForEach(x => x.Fields).SetValidator(new FieldModelValidator());
            RuleForEach(x => x.InvisibilityRules).SetValidator(new InvisibilityRuleModelValidator());
            RuleForEach(x => x.ValidationRules).SetValidator(new ValidationRuleModelValidator());
        }
    }
}
