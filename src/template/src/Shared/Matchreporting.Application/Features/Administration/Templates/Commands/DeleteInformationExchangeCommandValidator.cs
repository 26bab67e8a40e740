/*
 * Rejects a delete request whose share id is the default, empty Guid.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class DeleteInformationExchangeCommandValidator : AbstractValidator<DeleteInformationExchangeCommand>
{
    public DeleteInformationExchangeCommandValidator()
    {
        RuleFor(x => x.InformationExchangeId).NotEmpty();
    }
}
