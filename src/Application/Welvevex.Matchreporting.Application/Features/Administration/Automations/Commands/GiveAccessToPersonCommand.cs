/*
 * Grants a person an access policy on an automation and returns the resulting entry. The validator
 * requires an automation id, a defined AccessPolicy value and a non-zero person id. An entry is
 * identified by the pair of person id and policy, so granting the same pair twice adds nothing and
 * returns the existing entry.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class GiveAccessToPersonCommand : IRequest<IResult<AccessResponseItem>>, ICommand
{
    public Guid AutomationId { get; set; }
    public AccessPolicy Access { get; set; }
    public int PersonId { get; set; }
    public string Description { get; set; }
}

public class GiveAccessToPersonCommandValidator : AbstractValidator<GiveAccessToPersonCommand>
{
    public GiveAccessToPersonCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.Access).IsInEnum();
        RuleFor(x => x.PersonId).NotEmpty();

    }
}

internal class GiveAccessToPersonCommandHandler : IRequestHandler<GiveAccessToPersonCommand, IResult<AccessResponseItem>>
{
    private readonly IMatchreportingContext _context;

    public GiveAccessToPersonCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult<AccessResponseItem>> Handle(GiveAccessToPersonCommand request, CancellationToken cancellationToken)
    {
        var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
        // Only person and policy are compared. When a matching entry exists, the request's
        // Description is ignored and the stored one is returned. A different policy for the same
        // person creates a second entry.
        var entry = automation.AccessList.FirstOrDefault(p => p.PersonId == request.PersonId && p.Access == request.Access);
        if (entry == null)
        {
            // This handler does not set Role on person grants.
            entry = new AccessEntry { PersonId = request.PersonId, Access = request.Access, Description = request.Description };
            automation.AccessList.Add(entry);
            await _context.SaveChangesAsync(cancellationToken);
        }
        return await Result<AccessResponseItem>.SuccessAsync(new AccessResponseItem { PersonId = entry.PersonId, Role = entry.Role, Access = entry.Access, Description = entry.Description });
    }
}
