using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class RevokeAccessFromRoleCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid AutomationId { get; set; }
        public AccessPolicy Access { get; set; }
        public MatchRole Role { get; set; }
    }

    public class RevokeAccessFromRoleCommandValidator : AbstractValidator<RevokeAccessFromRoleCommand>
    {
        public RevokeAccessFromRoleCommandValidator()
        {
            RuleFor(x => x.AutomationId).NotEmpty();
            RuleFor(x => x.Access).IsInEnum();
            RuleFor(x => x.Role).IsInEnum();
        }
    }
}
