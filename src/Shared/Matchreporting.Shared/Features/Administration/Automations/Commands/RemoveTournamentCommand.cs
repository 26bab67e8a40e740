/*
 * A command removes one tournament id from an automation: the validator requires both ids, and the
 * handler loads the automation by key, removes the id and saves.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class RemoveTournamentCommand : IRequest<IResult>, ICommand
    {
        public Guid AutomationId { get; set; }
        public string TournamentId { get; set; }
    }

    public class RemoveTournamentCommandValidator : AbstractValidator<RemoveTournamentCommand>
    {
        public RemoveTournamentCommandValidator()
        {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.TournamentId).NotEmpty();
        }
    }

    internal class RemoveTournamentCommandHandler : IRequestHandler<RemoveTournamentCommand, IResult>
    {
        private readonly IMatchreportingContext _context;

        public RemoveTournamentCommandHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public async Task<IResult> Handle(RemoveTournamentCommand request, CancellationToken cancellationToken)
        {
            // A missing automation ends the handler with NotFoundException rather than a result
            // whose Succeeded is false.
            var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
            // The return value of Remove is ignored, so an id that is not in the list still leads
            // to a save and a success result.
            automation.TournamentIds.Remove(request.TournamentId);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result.SuccessAsync();
        }
    }
}
