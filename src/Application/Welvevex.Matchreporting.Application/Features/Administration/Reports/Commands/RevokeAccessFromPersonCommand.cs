using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class RevokeAccessFromPersonCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid   ReportId     { get; set; }
    public AccessPolicy Access { get; set; }
    public int    PersonId     { get; set; }
}

public class RevokeAccessFromPersonCommandValidator : AbstractValidator<RevokeAccessFromPersonCommand>
{
    public RevokeAccessFromPersonCommandValidator()
    {
        RuleFor(x => x.ReportId).NotEmpty();
        RuleFor(x => x.Access).IsInEnum();
        RuleFor(x => x.PersonId).NotEmpty();
    }
}
