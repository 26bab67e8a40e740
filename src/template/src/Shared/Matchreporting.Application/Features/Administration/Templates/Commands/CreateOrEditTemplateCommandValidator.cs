/*
 * Checks a template create-or-edit request: Title is required and capped at 30 characters,
 * Description and Prefix have length caps, and FormModelValidator checks the form.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Core.Constants;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class CreateOrEditTemplateCommandValidator : AbstractValidator<CreateOrEditTemplateCommand>
{
    public CreateOrEditTemplateCommandValidator()
    {
        // NotEmpty rejects null, empty and whitespace-only titles.
        RuleFor(x => x.Title).NotEmpty().MaximumLength(30);
        RuleFor(x => x.Description).MaximumLength(500);
        RuleFor(x => x.Prefix).MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_5);
        RuleFor(x => x.Form).SetValidator(new FormModelValidator());
    }
}
