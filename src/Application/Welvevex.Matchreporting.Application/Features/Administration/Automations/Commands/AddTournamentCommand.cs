/*
 * Adds a tournament to an automation's list of tournament ids, accepting only ids that the
 * match-data service currently reports. The handler throws NotFoundException when either the
 * automation or the tournament is missing. It appends the id only when it is not already present,
 * and returns the tournament item in both cases, so repeating the same request is harmless.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;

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

internal class AddTournamentCommandHandler : IRequestHandler<AddTournamentCommand, IResult<TournamentResponseItem>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMatchdataService _matchdata;

    public AddTournamentCommandHandler(IMatchreportingContext context, IMatchdataService matchdata)
    {
        _context = context;
        _matchdata = matchdata;
    }

    public async Task<IResult<TournamentResponseItem>> Handle(AddTournamentCommand request, CancellationToken cancellationToken)
    {
        var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
        // The whole tournament list is fetched and scanned for an exact, case-sensitive id match,
        // and the found item is reused as the response.
        var tournament = (await _matchdata.GetTournamentsAsync()).FirstOrDefault(p => p.TournamentId == request.TournamentId) ?? throw new NotFoundException("Tournament not found.");
        // This is the duplicate check: SaveChangesAsync is reached only when the list actually
        // changed.
        if (!automation.TournamentIds.Contains(tournament.TournamentId))
        {
            automation.TournamentIds.Add(tournament.TournamentId);
            await _context.SaveChangesAsync(cancellationToken);
        }
        return await Result<TournamentResponseItem>.SuccessAsync(tournament);
    }
}
