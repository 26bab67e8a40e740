using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class GiveAccessToPersonCommand : IRequest<IResult<AccessResponseItem>>, ICommand
{
    public Guid AutomationId { get; set; }
    public AccessPolicy Access { get; set; }
    public int PersonId { get; set; }
    public string Description { get; set; }
}

public class GiveAccessToPersonCommandValidator : AbstractValidator<GiveAccessToPersonCommand>
{
    public GiveAccessToPersonCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.Access).IsInEnum();
        RuleFor(x => x.PersonId).NotEmpty();

    }
}
