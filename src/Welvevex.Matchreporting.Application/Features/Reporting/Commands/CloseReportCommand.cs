/*
 * Moves a submitted report to closed. The report is loaded with a CanReview predicate; any status
 * other than Submitted is rejected with an ApiException before anything changes, and the new
 * status is saved in one call.
 */
using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class CloseReportCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid ReportId { get; set; }
    }

    internal class CloseReportCommandHandler : IRequestHandler<CloseReportCommand, IResult<Guid>>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;

        public CloseReportCommandHandler(IMatchreportingContext context, ReportAccessService access)
        {
            _context = context;
            _access = access;
        }

        public async Task<IResult<Guid>> Handle(CloseReportCommand request, CancellationToken cancellationToken)
        {
            // Unlike submitting and reopening, this passes CanReview rather than CanEdit.
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanReview, cancellationToken);
            if (report.Status != ReportStatus.Submitted)
                throw new ApiException("Only a submitted report can be closed.");
            // A submitted report can instead go back to Published through UnSubmitReportCommand,
            // which uses CanEdit.
            report.Status = ReportStatus.Closed;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
