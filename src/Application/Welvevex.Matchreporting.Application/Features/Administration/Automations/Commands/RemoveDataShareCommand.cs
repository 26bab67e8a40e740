/*
 * Deletes every data share on an automation that matches a question and a source template, version
 * and question, then saves. The validator requires the ids to be non-empty and the version to be
 * above zero.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class RemoveDataShareCommand : IRequest<IResult>, ICommand
{
    public Guid AutomationId { get; set; }

    /// <summary>
    /// Nullable: a null here matches only shares whose QuestionId is also null.
    /// </summary>
    public Guid? QuestionId { get; set; }

    public Guid SourceTemplateId { get; set; }
    public int SourceVersion { get; set; }
    public Guid SourceQuestionId { get; set; }
    public Guid? SourceFieldId { get; set; }

}


public class RemoveDataShareCommandValidator : AbstractValidator<RemoveDataShareCommand>
{
    public RemoveDataShareCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.SourceTemplateId).NotEmpty();
        RuleFor(x => x.SourceVersion).GreaterThan(0);
        RuleFor(x => x.SourceQuestionId).NotEmpty();
    }
}

internal class RemoveDataShareCommandHandler : IRequestHandler<RemoveDataShareCommand, IResult>
{
    private readonly IMatchreportingContext _context;

    public RemoveDataShareCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult> Handle(RemoveDataShareCommand request, CancellationToken cancellationToken)
    {
        // Unknown automation ids throw NotFoundException.
        var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
        // All four values must be equal for a share to be removed; SourceFieldId is not compared,
        // so shares that differ only by field are removed together.
        automation.DataShares.RemoveAll(p => p.QuestionId == request.QuestionId && p.SourceTemplateId == request.SourceTemplateId
                                             && p.SourceVersion == request.SourceVersion && p.SourceQuestionId == request.SourceQuestionId);
        // Saves and succeeds even when nothing matched, so removing an absent share is not an
        // error.
        await _context.SaveChangesAsync(cancellationToken);
        return await Result.SuccessAsync();
    }
}
