/*
 * Removes a report: the handler loads it by id, removes it from the Reports set and saves,
 * returning the removed report's id.
 */
using Welvevex.Matchreporting.Application.Interfaces;
using System;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class DeleteReportCommand : ICommand<IResult<Guid>> {
        public Guid ReportId { get; set; }
    }

    internal class DeleteReportCommandHandler : IRequestHandler<DeleteReportCommand, IResult<Guid>> {
        private readonly IMatchreportingContext _context;

        public DeleteReportCommandHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(DeleteReportCommand request, CancellationToken cancellationToken) {
            // An unknown id throws NotFoundException before anything is removed.
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            _context.Reports.Remove(report);
            await _context.SaveChangesAsync(cancellationToken);
            // report.Id is still readable after the save because the loaded object stays in
            // memory.
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
