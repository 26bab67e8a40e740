/*
 * Returns a report to Draft and discards what was collected for it. The handler loads the report,
 * sets its status, and marks all answers and report files with its id for removal. Everything is
 * committed in one SaveChangesAsync, and the id is returned.
 */
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class ResetReportCommand : ICommand<IResult<Guid>> {

        public Guid ReportId { get; set; }
    }

    internal class ResetReportCommandHandler : IRequestHandler<ResetReportCommand, IResult<Guid>> {
        private readonly IMatchreportingContext _context;

        public ResetReportCommandHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(ResetReportCommand request, CancellationToken cancellationToken) {
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            report.Status = ReportStatus.Draft;
            // RemoveRange enumerates the query, so matching rows are loaded and then deleted on
            // save. A report with no answers or files only changes status.
            _context.Answers.RemoveRange(_context.Answers.Where(p => p.ReportId == report.Id));
            _context.ReportFiles.RemoveRange(_context.ReportFiles.Where(p => p.ReportId == report.Id));
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
