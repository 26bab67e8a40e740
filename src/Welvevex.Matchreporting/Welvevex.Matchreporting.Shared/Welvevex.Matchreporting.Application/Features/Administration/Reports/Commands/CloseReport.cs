/*
 * Marks an existing report as closed: the handler loads the report by id, sets its status to
 * Closed and saves, returning the report's id.
 */
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class CloseReportCommand : ICommand<IResult<Guid>> {

        public Guid ReportId { get; set; }
    }

    internal class CloseReportCommandHandler : IRequestHandler<CloseReportCommand, IResult<Guid>> {
        private readonly IMatchreportingContext _context;

        public CloseReportCommandHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(CloseReportCommand request, CancellationToken cancellationToken) {
            // An unknown id throws NotFoundException, so nothing is saved.
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            // The status is set whatever it was before, so closing a closed report saves again and
            // still succeeds.
            report.Status = ReportStatus.Closed;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
