using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class ExecuteAutomationCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid AutomationId { get; set; }

}

public class ExecuteAutomationCommandValidator : AbstractValidator<ExecuteAutomationCommand>
{
    public ExecuteAutomationCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
    }
}
