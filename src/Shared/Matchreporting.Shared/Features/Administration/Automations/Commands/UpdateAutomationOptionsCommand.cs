/*
 * A command replaces an automation's template, version, publishing and due-date options. The
 * validator requires nonzero ids and numbers and at least one due-date source. The handler loads
 * the automation, fetches the template snapshot for the requested version, copies every option
 * over and saves, returning the automation id.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class UpdateAutomationOptionsCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid AutomationId { get; set; }
        public Guid TemplateId { get; set; }
        public int Version { get; set; }
        public int PublishDaysBeforeDueDate { get; set; }
        public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }
        public DateTime? FixedDueDateUTC { get; set; }
        public bool AutoSubmit { get; set; }    }

    public class UpdateAutomationOptionsCommandValidator : AbstractValidator<UpdateAutomationOptionsCommand>
    {
        public UpdateAutomationOptionsCommandValidator()
        {
            RuleFor(x => x.AutomationId).NotEmpty();
            RuleFor(x => x.TemplateId).NotEmpty();
            // NotEmpty on an int means not zero, so a Version or PublishDaysBeforeDueDate of 0
            // fails while negative values pass.
            RuleFor(x => x.Version).NotEmpty();
            RuleFor(x => x.PublishDaysBeforeDueDate).NotEmpty();

            // The two conditional rules require at least one due-date source: with both null both
            // rules fail, with one set neither fires, and with both set both values pass and are
            // stored.
            RuleFor(x => x.SyncDueDateFromMatchWithOffset).NotEmpty().When(x => x.FixedDueDateUTC == null); // DueDate validation

            RuleFor(x => x.FixedDueDateUTC).NotEmpty().When(x => x.SyncDueDateFromMatchWithOffset == null); // DueDate validation
        }
    }

    internal class UpdateAutomationOptionsCommandHandler : IRequestHandler<UpdateAutomationOptionsCommand, IResult<Guid>>
    {
        private readonly IMatchreportingContext _context;

        public UpdateAutomationOptionsCommandHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(UpdateAutomationOptionsCommand request, CancellationToken cancellationToken)
        {
            var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
            // The snapshot for the requested template and version is fetched before any field
            // changes, so if that lookup throws, the automation stays untouched and nothing is
            // saved; the fetched value itself is discarded.
            _ = await _context.GetSnapshotAsync(request.TemplateId, request.Version, cancellationToken);
            automation.TemplateId = request.TemplateId;
            automation.Version = request.Version;
            automation.PublishDaysBeforeDueDate = request.PublishDaysBeforeDueDate;
            automation.SyncDueDateFromMatchWithOffset = request.SyncDueDateFromMatchWithOffset;
            automation.FixedDueDateUTC = request.FixedDueDateUTC;
            automation.AutoSubmit = request.AutoSubmit;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(automation.Id);
        }
    }
}
