using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;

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
            RuleFor(x => x.Version).NotEmpty();
            RuleFor(x => x.PublishDaysBeforeDueDate).NotEmpty();

            RuleFor(x => x.SyncDueDateFromMatchWithOffset).NotEmpty().When(x => x.FixedDueDateUTC == null); // DueDate validation

            RuleFor(x => x.FixedDueDateUTC).NotEmpty().When(x => x.SyncDueDateFromMatchWithOffset == null); // DueDate validation
        }
    }
}
