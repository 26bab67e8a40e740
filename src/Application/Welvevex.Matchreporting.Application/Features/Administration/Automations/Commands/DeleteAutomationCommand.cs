/*
 * Deletes an automation by id. The validator rejects an empty id. The handler throws
 * NotFoundException when no automation matches; otherwise it removes the automation, saves and
 * returns a plain success result that carries no data.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class DeleteAutomationCommand : IRequest<IResult>, ICommand
    {
        public Guid AutomationId { get; set; }
    }


    public class DeleteAutomationCommandValidator : AbstractValidator<DeleteAutomationCommand>
    {
        public DeleteAutomationCommandValidator()
        {
            RuleFor(x => x.AutomationId).NotEmpty();
        }
    }

    internal class DeleteAutomationCommandHandler : IRequestHandler<DeleteAutomationCommand, IResult>
    {
        private readonly IMatchreportingContext _context;

        public DeleteAutomationCommandHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public async Task<IResult> Handle(DeleteAutomationCommand request, CancellationToken cancellationToken)
        {
            var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
            // The context only tracks the removal until SaveChangesAsync runs. This handler makes
            // no other changes, for example to reports generated from the automation.
            _context.Automations.Remove(automation);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result.SuccessAsync();
        }
    }
}
