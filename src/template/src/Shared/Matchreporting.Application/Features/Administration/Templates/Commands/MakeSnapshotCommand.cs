using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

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
