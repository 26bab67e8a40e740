/*
 * A command revokes one kind of access from one person on an automation; the handler loads the
 * automation, drops the matching access entries, saves and returns the automation id.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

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
            // NotEmpty on an int rejects 0, so person id 0 cannot be revoked; IsInEnum above
            // rejects numeric values that name no AccessPolicy member.
            RuleFor(x => x.PersonId).NotEmpty();
        }
    }

    internal class RevokeAccessFromPersonCommandHandler : IRequestHandler<RevokeAccessFromPersonCommand, IResult<Guid>>
    {
        private readonly IMatchreportingContext _context;

        public RevokeAccessFromPersonCommandHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(RevokeAccessFromPersonCommand request, CancellationToken cancellationToken)
        {
            var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
            // Person and access must both match: revoking one access kind for person 7 leaves that
            // person's other access kinds in place, and every duplicate match is removed.
            automation.AccessList.RemoveAll(p => p.PersonId == request.PersonId && p.Access == request.Access);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(automation.Id);
        }
    }
}
