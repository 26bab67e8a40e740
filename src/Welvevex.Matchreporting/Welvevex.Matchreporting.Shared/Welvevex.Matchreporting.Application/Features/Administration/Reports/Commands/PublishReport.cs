/*
 * Moves a report from draft to published. The handler loads it by id and rejects any status other
 * than Draft with ApiException. It then sets Published and saves, returning the id.
 */
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class PublishReportCommand : ICommand<IResult<Guid>> {

        public Guid ReportId { get; set; }
    }

    internal class PublishReportCommandHandler : IRequestHandler<PublishReportCommand, IResult<Guid>> {
        private readonly IMatchreportingContext _context;

        public PublishReportCommandHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<Guid>> Handle(PublishReportCommand request, CancellationToken cancellationToken) {
            // A missing report throws NotFoundException before the status check.
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            // Publishing twice therefore fails the second time. A closed report cannot be
            // published until ResetReport returns it to Draft.
            if (report.Status != ReportStatus.Draft)
                throw new ApiException("Only a draft report can be published.");
            report.Status = ReportStatus.Published;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
