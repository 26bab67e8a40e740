/*
 * Renames an automation and replaces its description. The validator demands only a non-empty name,
 * so Description may be null or empty and still overwrites whatever was stored. The handler throws
 * NotFoundException for an unknown automation id, sets both fields, saves and returns the
 * automation's id.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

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
            // An empty AutomationId is not rejected here; it fails the lookup in the handler and
            // surfaces as NotFoundException.
            RuleFor(x => x.Name).NotEmpty();
        }
    }

    internal class ChangeDescriptionCommandHandler : IRequestHandler<ChangeDescriptionCommand, IResult<Guid>>
    {
        private readonly IMatchreportingContext _context;

        public ChangeDescriptionCommandHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(ChangeDescriptionCommand request, CancellationToken cancellationToken)
        {
            var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
            // Both fields are assigned unconditionally, so an omitted field does not keep its old
            // value.
            automation.Name = request.Name;
            automation.Description = request.Description;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(automation.Id);
        }
    }
}
