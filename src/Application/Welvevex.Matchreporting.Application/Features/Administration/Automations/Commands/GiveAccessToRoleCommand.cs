using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class GiveAccessToRoleCommand : IRequest<IResult<AccessResponseItem>>, ICommand
{
    public Guid AutomationId { get; set; }
    public AccessPolicy Access { get; set; }
    public MatchRole Role { get; set; }
    public string Description { get; set; }
 }

public class GiveAccessToRoleCommandValidator : AbstractValidator<GiveAccessToRoleCommand>
{
    public GiveAccessToRoleCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.Access).IsInEnum();
        RuleFor(x => x.Role).IsInEnum();
    }
}
