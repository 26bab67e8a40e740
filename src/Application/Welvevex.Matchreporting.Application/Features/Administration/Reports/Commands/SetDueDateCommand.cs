/*
 * Overwrites a report's due date with the given value and returns the report id; an unknown report
 * raises NotFoundException.
 */
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class SetDueDateCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid      ReportId   { get; set; }
    public DateTime? DueDateUtc { get; set; }
}

internal class SetDueDateCommandHandler : IRequestHandler<SetDueDateCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;

    public SetDueDateCommandHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public async Task<IResult<Guid>> Handle(SetDueDateCommand request, CancellationToken cancellationToken)
    {
        var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        // A null DueDateUtc clears the date. The handler leaves SyncDueDateFromMatchWithOffset on
        // the report unchanged and does not check the report's status, so any report can be
        // changed.
        report.DueDateUTC = request.DueDateUtc;
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(report.Id);
    }
}
