using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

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

        RuleFor(x => x.SyncDueDateFromMatchWithOffset)
            .NotEmpty()
            .When(x => !x.FixedDueDateUTC.HasValue);

        RuleFor(x => x.FixedDueDateUTC)
            .NotEmpty()
            .When(x => !x.SyncDueDateFromMatchWithOffset.HasValue);
    }
}
