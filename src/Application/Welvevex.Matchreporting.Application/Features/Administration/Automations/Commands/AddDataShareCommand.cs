/*
 * Attaches a new data share to an automation and returns a readable description of it. A data
 * share links a source question from another template version to a question on the automation's
 * form, and QuestionId may be null. The validator requires the automation, the source template, a
 * positive source version and the source question. The handler loads the automation and the
 * snapshot of its own template version. It then builds the share, asks the context to describe it
 * against that form, appends it and saves once.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class AddDataShareCommand : IRequest<IResult<DataShareResponseItem>>, ICommand
{
    public Guid AutomationId { get; set; }

    public Guid? QuestionId { get; set; }

    public Guid SourceTemplateId { get; set; }
    public int SourceVersion { get; set; }
    public Guid SourceQuestionId { get; set; }

}

public class AddDataShareCommandValidator : AbstractValidator<AddDataShareCommand>
{
    public AddDataShareCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.SourceTemplateId).NotEmpty();
        RuleFor(x => x.SourceVersion).GreaterThan(0);
        RuleFor(x => x.SourceQuestionId).NotEmpty();
    }
}

internal class AddDataShareCommandHandler : IRequestHandler<AddDataShareCommand, IResult<DataShareResponseItem>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMapper _mapper;

    public AddDataShareCommandHandler(IMatchreportingContext context, IMapper mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public async Task<IResult<DataShareResponseItem>> Handle(AddDataShareCommand request, CancellationToken cancellationToken)
    {
        // FindAsync yields null for an unknown key, and the null-coalescing throw turns that into
        // NotFoundException before anything is changed.
        var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
        var snapshot = await _context.GetSnapshotAsync(automation.TemplateId, automation.Version, cancellationToken);
        var share = new DataShare
        {
            Id = Guid.NewGuid(),
            QuestionId = request.QuestionId,
            SourceTemplateId = request.SourceTemplateId,
            SourceVersion = request.SourceVersion,
            SourceQuestionId = request.SourceQuestionId
        };
        // The share is described before it is added and saved, so a failure here leaves the
        // automation untouched.
        var description = await _context.DescribeAsync(share, snapshot.Form);
        automation.DataShares.Add(share);
        await _context.SaveChangesAsync(cancellationToken);
        // The caller receives the mapped description, not the stored entity.
        return await Result<DataShareResponseItem>.SuccessAsync(_mapper.Map<DataShareResponseItem>(description));
    }
}
