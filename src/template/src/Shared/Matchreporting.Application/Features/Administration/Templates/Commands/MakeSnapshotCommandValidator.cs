/*
 * Validates a snapshot request with the same Description and Prefix limits as template editing,
 * but allows titles of up to 70 characters and checks no form.
 */
using FluentValidation;
using Welvevex.Matchreporting.Core.Constants;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class MakeSnapshotCommandValidator : AbstractValidator<MakeSnapshotCommand>
{
    public MakeSnapshotCommandValidator()
    {
        RuleFor(x => x.Title).NotEmpty().MaximumLength(70);
        RuleFor(x => x.Description).MaximumLength(500);
        RuleFor(x => x.Prefix).MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_5);
    }
}
