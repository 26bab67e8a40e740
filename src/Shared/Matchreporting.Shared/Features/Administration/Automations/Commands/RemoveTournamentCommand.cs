using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;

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
}
