/*
 * Describes a single-choice field: a list of options and an optional default that names one
 * option's value, on top of the shared field data. The copy constructor deep-copies each option,
 * and DeepCopy uses it. The typed Equals compares the base fields, the options in order and the
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public sealed class RadioFieldModel : FieldModel, IEquatable<RadioFieldModel>
    {
        public RadioFieldModel()
        {

        }

        public RadioFieldModel(RadioFieldModel other) : base(other)
        {
            DefaultValue = other.DefaultValue;
            // Each option is cloned, so editing an option in the copy leaves the source's options
            // unchanged.
            Options = other.Options.Select(p => p.DeepCopy()).ToList();
        }

        /// <summary>
        /// RadioFieldModelValidator requires a non-blank value here to match the Value of one of
        /// the options.
        /// </summary>
        public string? DefaultValue { get; set; }

        public IList<FieldOptionModel> Options { get; set; } = new List<FieldOptionModel>();

        public static RadioFieldModel CreateDefault()
        {
            return new RadioFieldModel();
        }

        public override FieldModel DeepCopy()
        {
            return new RadioFieldModel(this);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as RadioFieldModel);
        }

        public override bool Equals(FieldModel? obj)
        {
            return Equals(obj as RadioFieldModel);
        }

        public bool Equals(RadioFieldModel? other)
        {
            return !(other is null) && base.Equals(other) && Options.SequenceEqual(other.Options) && DefaultValue == other.DefaultValue;
        }

        public override int GetHashCode()
        {
            // The options fold into one hash in order, starting from 0, which matches the
            // order-sensitive SequenceEqual in Equals.
            return HashCode.Combine(base.GetHashCode(), FieldId, Label, Placeholder, Options.Aggregate(0, HashCode.Combine), DefaultValue);
        }

        public static bool operator ==(RadioFieldModel? left, RadioFieldModel? right)
        {
            return EqualityComparer<RadioFieldModel>.Default.Equals(left, right);
        }

        public static bool operator !=(RadioFieldModel? left, RadioFieldModel? right)
        {
            return !(left == right);
        }
    }
}
