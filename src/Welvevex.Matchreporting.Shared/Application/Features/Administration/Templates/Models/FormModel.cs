/*
 * Holds a form as an ordered list of sections and gives it value semantics. Deep copies rebuild
 * every section through its own DeepCopy, and equality and hashing follow the sections in order.
 * The validator runs the section validator on each section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models
{
    public class FormModel : IDeepCopy<FormModel>, IEquatable<FormModel>
    {
        public FormModel()
        {
            Sections = new List<SectionModel>();
        }

        public FormModel(FormModel other)
        {
            Sections = other.Sections.Select(p => p.DeepCopy()).ToList();
        }

        public IList<SectionModel> Sections { get; set; }

        /// <summary>
        /// The collection initializer calls Add on the list the parameterless constructor already
        /// created, so the default form gets one default section.
        /// </summary>
        public static FormModel CreateDefault() => new()
        {
            Sections =
            {
                SectionModel.CreateDefault()
            }
        };

        public FormModel DeepCopy() => new(this);

        public override bool Equals(object obj) => Equals(obj as FormModel);

        public bool Equals(FormModel other) => other != null &&
                                               Sections.SequenceEqual(other.Sections);

        /// <summary>
        /// Folds the section hashes in order, so two sections a and b give Combine(Combine(0, a),
        /// b); reordering changes the hash just as it breaks SequenceEqual.
        /// </summary>
        public override int GetHashCode() => Sections.Aggregate(0, HashCode.Combine);

        public static bool operator ==(FormModel left, FormModel right) => EqualityComparer<FormModel>.Default.Equals(left, right);

        public static bool operator !=(FormModel left, FormModel right) => !(left == right);
    }

    public class FormModelValidator : AbstractValidator<FormModel>
    {
        public FormModelValidator()
        {
            RuleForEach(x => x.Sections).SetValidator(new SectionModelValidator());
        }
    }
}
