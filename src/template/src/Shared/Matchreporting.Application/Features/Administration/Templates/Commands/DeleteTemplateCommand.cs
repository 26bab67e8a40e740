/*
 * Deletes a template by id. The handler loads it with FindAsync, throws NotFoundException when it
 * is missing, marks it removed, saves, and returns a plain success result.
 */
using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class DeleteTemplateCommand : IRequest<IResult>, ICommand
{
    public Guid TemplateId { get; set; }
}

internal class DeleteTemplateCommandHandler : IRequestHandler<DeleteTemplateCommand, IResult>
{
    private readonly IMatchreportingContext _context;

    public DeleteTemplateCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult> Handle(DeleteTemplateCommand request, CancellationToken cancellationToken)
    {
        // FindAsync returns an already tracked entity if there is one, and queries the database
        // only otherwise.
        var template = await _context.Templates.FindAsync(new object[] { request.TemplateId }, cancellationToken) ?? throw new NotFoundException("Template not found.");
        _context.Templates.Remove(template);
        // The row is deleted only here; Remove alone just marks the entity in the change tracker.
        await _context.SaveChangesAsync(cancellationToken);
        return await Result.SuccessAsync();
    }
}
