/*
 * Reopens a submitted report by setting it back to published, which lets the answer commands
 * change answers again. The report is loaded with a CanEdit predicate, the same one used for
 * submitting, and any status other than Submitted is rejected with an ApiException before the
 * change is saved.
 */
using System;
using FluentValidation;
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
    public class UnSubmitReportCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid ReportId { get; set; }
    }

    internal class UnSubmitReportCommandHandler : IRequestHandler<UnSubmitReportCommand, IResult<Guid>>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;

        public UnSubmitReportCommandHandler(IMatchreportingContext context, ReportAccessService access)
        {
            _context = context;
            _access = access;
        }

        public async Task<IResult<Guid>> Handle(UnSubmitReportCommand request, CancellationToken cancellationToken)
        {
            // A closed report fails the status check below, so it cannot be reopened here.
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanEdit, cancellationToken);
            if (report.Status != ReportStatus.Submitted)
                throw new ApiException("Only a submitted report can be reopened.");
            // Reviews stored on the answers are left as they are; only the report status changes.
            report.Status = ReportStatus.Published;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
