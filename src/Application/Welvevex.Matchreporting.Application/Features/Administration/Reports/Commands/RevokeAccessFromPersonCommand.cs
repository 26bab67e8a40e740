/*
 * Removes a person's grant of a given access policy from a report and returns the report id. The
 * validator requires a report id, a defined AccessPolicy and a non-zero person id. The handler
 * throws NotFoundException for an unknown report.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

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

internal class RevokeAccessFromPersonCommandHandler : IRequestHandler<RevokeAccessFromPersonCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;

    public RevokeAccessFromPersonCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult<Guid>> Handle(RevokeAccessFromPersonCommand request, CancellationToken cancellationToken)
    {
        var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        // Every entry that matches both the person and the policy is removed, so duplicates go
        // together, while entries for other persons or policies stay. When nothing matches, the
        // save still runs and the result is still success.
        report.AccessList.RemoveAll(p => p.PersonId == request.PersonId && p.Access == request.Access);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(report.Id);
    }
}
