/*
 * Describes a titled section of a template holding an ordered list of questions. Copies keep the
 * SectionId and deep-copy each question. Equality needs the same id, title, description and
 * questions in order. The validator bounds the id, title and description.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models
{
    public class SectionModel : IDeepCopy<SectionModel>, IEquatable<SectionModel>
    {
        public SectionModel()
        {
            SectionId = Guid.NewGuid();
            Questions = new List<QuestionModel>();
        }

        public SectionModel(SectionModel other)
        {
            SectionId = other.SectionId;
            Title = other.Title;
            Description = other.Description;
            Questions = other.Questions.Select(p => p.DeepCopy()).ToList();
        }

        public Guid SectionId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public IList<QuestionModel> Questions { get; set; }

        /// <summary>
        /// The default section adds one default question to the list made by the parameterless
        /// constructor; its title is 11 characters, within the validator's 3 to 70 range.
        /// </summary>
        public static SectionModel CreateDefault() => new()
        {
            Title = "Abschnitt 1",
            Questions =
            {
                QuestionModel.CreateDefault()
            }
        };

        public SectionModel DeepCopy() => new(this);

        public override bool Equals(object obj) => Equals(obj as SectionModel);

        public bool Equals(SectionModel other) => other != null &&
                                                  SectionId == other.SectionId &&
                                                  Title == other.Title &&
                                                  Description == other.Description &&
                                                  Questions.SequenceEqual(other.Questions);

        /// <summary>
        /// SectionId is left out of the hash; this still agrees with Equals, since equal sections
        /// also have an equal title, description and questions.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Title, Description, Questions.Aggregate(0, HashCode.Combine));

        public static bool operator ==(SectionModel left, SectionModel right) => EqualityComparer<SectionModel>.Default.Equals(left, right);

        public static bool operator !=(SectionModel left, SectionModel right) => !(left == right);
    }

    public class SectionModelValidator : AbstractValidator<SectionModel>
    {
        public SectionModelValidator()
        {
            // NotEmpty on a Guid rejects Guid.Empty, which a section only gets by assignment,
            // since the constructor generates a new id.
            RuleFor(x => x.SectionId).NotEmpty();
            RuleFor(x => x.Title).NotEmpty().MinimumLength(3).MaximumLength(70);
            RuleFor(x => x.Description).MaximumLength(500);
        }
    }
}
