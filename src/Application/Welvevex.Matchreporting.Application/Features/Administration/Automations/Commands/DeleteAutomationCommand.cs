using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class DeleteAutomationCommand : IRequest<IResult>, ICommand
    {
        public Guid AutomationId { get; set; }
    }


    public class DeleteAutomationCommandValidator : AbstractValidator<DeleteAutomationCommand>
    {
        public DeleteAutomationCommandValidator()
        {
            RuleFor(x => x.AutomationId).NotEmpty();
        }
    }
}
