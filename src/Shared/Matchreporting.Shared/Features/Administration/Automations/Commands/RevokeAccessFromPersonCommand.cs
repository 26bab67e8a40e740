using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class RevokeAccessFromPersonCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid AutomationId { get; set; }
        public AccessPolicy Access { get; set; }
        public int PersonId { get; set; }
    }

    public class RevokeAccessFromPersonCommandValidator : AbstractValidator<RevokeAccessFromPersonCommand>
    {
        public RevokeAccessFromPersonCommandValidator()
        {
            RuleFor(x => x.AutomationId).NotEmpty();
            RuleFor(x => x.Access).IsInEnum();
            RuleFor(x => x.PersonId).NotEmpty();
        }
    }
}
