using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class AddTournamentCommand : IRequest<IResult<TournamentResponseItem>>, ICommand
{
    public Guid AutomationId { get; set; }
    public string TournamentId { get; set; }
}

public class AddTournamentCommandValidator : AbstractValidator<AddTournamentCommand>
{
    public AddTournamentCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.TournamentId).NotEmpty();
    }
}
