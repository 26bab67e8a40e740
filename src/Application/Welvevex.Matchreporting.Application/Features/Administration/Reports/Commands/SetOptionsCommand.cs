/*
 * Updates a report's due-date and submission options and returns the report id. The handler throws
 * NotFoundException for an unknown report and looks up the linked match when the report has one.
 * It then recomputes the due date from the new options through FormExtensions.DueDate and saves.
 */
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class SetOptionsCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid              ReportId { get; set; }
    public ReportOptionsModel Options  { get; set; }
}

internal class SetOptionsCommandHandler : IRequestHandler<SetOptionsCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMatchdataService _matchdata;

    public SetOptionsCommandHandler(IMatchreportingContext context, IMatchdataService matchdata)
    {
        _context = context;
        _matchdata = matchdata;
    }

    public async Task<IResult<Guid>> Handle(SetOptionsCommand request, CancellationToken cancellationToken)
    {
        var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        // Reports without a MatchId skip the service call and hand null to FormExtensions.DueDate
        // as the match.
        var match = report.MatchId.HasValue ? await _matchdata.GetMatchAsync(report.MatchId.Value) : null;
        // Only the offset, the due date and the auto-submit flag are written. The fixed date is
        // not stored on the report; only the due date derived from it is.
        report.SyncDueDateFromMatchWithOffset = request.Options.SyncDueDateFromMatchWithOffset;
        report.DueDateUTC = FormExtensions.DueDate(request.Options.FixedDueDateUTC, request.Options.SyncDueDateFromMatchWithOffset, match);
        report.AutoSubmit = request.Options.AutoSubmit;
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(report.Id);
    }
}
