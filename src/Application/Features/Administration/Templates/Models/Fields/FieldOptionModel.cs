/*
 * Holds one choice of a choice field as a value, a display text and a color, with value equality
 * over all three strings. DeepCopy builds a new instance holding the same strings. The validator
 * in this file requires the text and the value but does not check the color.
 */
using FluentValidation;
using Welvevex.Matchreporting.Core.Contracts;
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public class FieldOptionModel : IEquatable<FieldOptionModel>, IDeepCopy<FieldOptionModel>
    {
        public string? Value { get; set; }
        public string? Text { get; set; }
        public string? Color { get; set; }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FieldOptionModel);
        }

        public bool Equals(FieldOptionModel? other)
        {
            return other is not null && Value == other.Value && Text == other.Text && Color == other.Color;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Value, Text, Color);
        }

        public static bool operator ==(FieldOptionModel? left, FieldOptionModel? right)
        {
            return EqualityComparer<FieldOptionModel>.Default.Equals(left, right);
        }

        public static bool operator !=(FieldOptionModel? left, FieldOptionModel? right)
        {
            return !(left == right);
        }

        /// <summary>
        /// String conversion shows the display text; the result is null when Text is unset.
        /// </summary>
        public override string? ToString()
        {
            return Text;
        }

        /// <summary>
        /// Strings are immutable, so copying the three references gives an independent option.
        /// </summary>
        public FieldOptionModel DeepCopy()
        {
            return new FieldOptionModel()
            {
                Text = Text,
                Color = Color,
                Value = Value
            };
        }
    }

    public class FieldOptionModelValidator : AbstractValidator<FieldOptionModel>
    {
        public FieldOptionModelValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text.
            RuleFor(x => x.Text)
                .NotEmpty();

            RuleFor(x => x.Value)
                .NotEmpty();
        }
    }
}
