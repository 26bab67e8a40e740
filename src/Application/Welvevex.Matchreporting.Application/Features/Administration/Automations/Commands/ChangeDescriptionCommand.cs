using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands
{
    public class ChangeDescriptionCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid AutomationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }



    public class ChangeAutomationDescriptionCommandValidator : AbstractValidator<ChangeDescriptionCommand>
    {
        public ChangeAutomationDescriptionCommandValidator()
        {
            RuleFor(x => x.Name).NotEmpty();
        }
    }
}
