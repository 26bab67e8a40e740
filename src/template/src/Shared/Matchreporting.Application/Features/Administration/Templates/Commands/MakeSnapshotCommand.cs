/*
 * Records a numbered snapshot of a template. The handler loads the template and finds its highest
 * existing snapshot version. It then stores a new snapshot with the next version, the request's
 * title, description and prefix, and the template's current form. The response returns the
 * template id and the new version.
 */
using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class MakeSnapshotCommand : IRequest<IResult<MakeSnapshotResponse>>, ICommand
{
    public Guid TemplateId { get; set; }
    public string Title { get; set; } = null!;
    public string? Description { get; set; }
    public string? Prefix { get; set; }
}

public class MakeSnapshotResponse
{
    public Guid TemplateId { get; set; }
    public int Version { get; set; }
}

internal class MakeSnapshotCommandHandler : IRequestHandler<MakeSnapshotCommand, IResult<MakeSnapshotResponse>>
{
    private readonly IMatchreportingContext _context;

    public MakeSnapshotCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult<MakeSnapshotResponse>> Handle(MakeSnapshotCommand request, CancellationToken cancellationToken)
    {
        var template = await _context.Templates.FindAsync(new object[] { request.TemplateId }, cancellationToken) ?? throw new NotFoundException("Template not found.");
        // The cast to int? makes MaxAsync return null instead of failing when there are no
        // snapshots, and ?? 0 then gives the first snapshot version 1. If versions 1 to 3 exist,
        // the new snapshot is version 4.
        var version = await _context.TemplateSnapshots.Where(p => p.TemplateId == template.Id).MaxAsync(p => (int?)p.Version, cancellationToken) ?? 0;
        var snapshot = new TemplateSnapshot
        {
            TemplateId = template.Id,
            Version = version + 1,
            Title = request.Title,
            Description = request.Description,
            Prefix = request.Prefix,
            Form = template.Form
        };
        _context.TemplateSnapshots.Add(snapshot);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<MakeSnapshotResponse>.SuccessAsync(new MakeSnapshotResponse { TemplateId = snapshot.TemplateId, Version = snapshot.Version });
    }
}
