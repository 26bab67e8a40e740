/*
 * Creates an automation that binds a template version to due-date and submission settings, and
 * returns its new id. The validator needs a name, a template id and a non-zero version, and ties
 * the two due-date options together. The handler first awaits the template snapshot, then builds
 * the automation with a fresh Guid, adds it and saves. Tournaments, access entries and data shares
 * are attached later by other commands.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class CreateAutomationCommand : IRequest<IResult<Guid>>, ICommand
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid TemplateId { get; set; }
    public int Version { get; set; }

    public int PublishDaysBeforeDueDate { get; set; }
    public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }
    public DateTime? FixedDueDateUTC { get; set; }
    public bool AutoSubmit { get; set; }
}

public class CreateAutomationCommandValidator : AbstractValidator<CreateAutomationCommand>
{
    public CreateAutomationCommandValidator()
    {
        RuleFor(x => x.Name).NotEmpty();
        RuleFor(x => x.TemplateId).NotEmpty();
        RuleFor(x => x.Version).NotEmpty();

        // An offset is required whenever no fixed due date is given, and a fixed date is required
        // whenever no offset is given. A request with neither fails, while one carrying both
        // passes validation.
        RuleFor(x => x.SyncDueDateFromMatchWithOffset)
            .NotEmpty()
            .When(x => !x.FixedDueDateUTC.HasValue);

        RuleFor(x => x.FixedDueDateUTC)
            .NotEmpty()
            .When(x => !x.SyncDueDateFromMatchWithOffset.HasValue);
    }
}

internal class CreateAutomationCommandHandler : IRequestHandler<CreateAutomationCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;

    public CreateAutomationCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult<Guid>> Handle(CreateAutomationCommand request, CancellationToken cancellationToken)
    {
        // The snapshot itself is discarded. The call is awaited before anything is added, so any
        // exception it raises stops the insert.
        _ = await _context.GetSnapshotAsync(request.TemplateId, request.Version, cancellationToken);
        var automation = new Automation
        {
            Id = Guid.NewGuid(),
            Name = request.Name,
            Description = request.Description,
            TemplateId = request.TemplateId,
            Version = request.Version,
            PublishDaysBeforeDueDate = request.PublishDaysBeforeDueDate,
            SyncDueDateFromMatchWithOffset = request.SyncDueDateFromMatchWithOffset,
            FixedDueDateUTC = request.FixedDueDateUTC,
            AutoSubmit = request.AutoSubmit
        };
        _context.Automations.Add(automation);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(automation.Id);
    }
}
