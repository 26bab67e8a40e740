/*
 * Removes a role's grant of a given access policy from a report and returns the report id. Both
 * enums must hold defined values and the report id must be non-empty; an unknown report raises
 * NotFoundException.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class RevokeAccessFromRoleCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid     ReportId   { get; set; }
    public AccessPolicy Access { get; set; }
    public MatchRole    Role   { get; set; }
}

public class RevokeAccessFromRoleCommandValidator : AbstractValidator<RevokeAccessFromRoleCommand>
{
    public RevokeAccessFromRoleCommandValidator()
    {
        RuleFor(x => x.ReportId).NotEmpty();
        RuleFor(x => x.Access).IsInEnum();
        RuleFor(x => x.Role).IsInEnum();
    }
}

internal class RevokeAccessFromRoleCommandHandler : IRequestHandler<RevokeAccessFromRoleCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;

    public RevokeAccessFromRoleCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult<Guid>> Handle(RevokeAccessFromRoleCommand request, CancellationToken cancellationToken)
    {
        var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        // All entries with the same role and policy are removed whatever their person id, and
        // other entries stay. Matching nothing is not an error: the save runs and success is
        // returned.
        report.AccessList.RemoveAll(p => p.Role == request.Role && p.Access == request.Access);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(report.Id);
    }
}
