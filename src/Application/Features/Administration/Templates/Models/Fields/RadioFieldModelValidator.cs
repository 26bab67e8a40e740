/*
 * Checks that every option is present and has a text and a value, and that a non-blank default
 * names one of the option values.
 */
using FluentValidation;
using System;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public class RadioFieldModelValidator : AbstractValidator<RadioFieldModel>
    {
        public RadioFieldModelValidator()
        {
            RuleForEach(x => x.Options)
                .NotEmpty()
                .SetValidator(new FieldOptionModelValidator());

            When(x => !string.IsNullOrWhiteSpace(x.DefaultValue), () =>
            {
                // Example: with options valued "a" and "b", a default of "c" fails; the match is
                // exact and case-sensitive.
                RuleFor(x => x.DefaultValue)
                    .NotEmpty()
                    .Must((field, option) => field.Options.Select(p => p.Value).Contains(option));
            });
        }
    }
}
