/*
 * Deletes a data share by its id. The handler looks for the first automation whose DataShares
 * include that id, and otherwise for such a report. It then removes the matching entries from that
 * owner's list and saves. NotFoundException is thrown when neither holds the share.
 */
using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class DeleteInformationExchangeCommand : IRequest<IResult>, ICommand
{
    public Guid InformationExchangeId { get; set; }
}

internal class DeleteInformationExchangeCommandHandler : IRequestHandler<DeleteInformationExchangeCommand, IResult>
{
    private readonly IMatchreportingContext _context;

    public DeleteInformationExchangeCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult> Handle(DeleteInformationExchangeCommand request, CancellationToken cancellationToken)
    {
        var id = request.InformationExchangeId;
        // Automations are searched first, so reports are only queried when no automation holds the
        // id.
        var shares = (await _context.Automations.FirstOrDefaultAsync(p => p.DataShares.Any(d => d.Id == id), cancellationToken))?.DataShares
            ?? (await _context.Reports.FirstOrDefaultAsync(p => p.DataShares.Any(d => d.Id == id), cancellationToken))?.DataShares
            ?? throw new NotFoundException("Data share not found.");
        // Every entry with this id in the owner's list is removed, not only the first.
        shares.RemoveAll(p => p.Id == id);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result.SuccessAsync();
    }
}
