/*
 * Moves a published report to submitted once all its answers are valid. The handler loads the
 * report with a CanEdit predicate, loads every stored answer of the report, and asks the report
 * for its state over them; any invalid question stops the submission with an ApiException naming
 * those questions, otherwise the status changes and is saved.
 */
using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class SubmitReportCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid ReportId { get; set; }
    }

    internal class SubmitReportCommandHandler : IRequestHandler<SubmitReportCommand, IResult<Guid>>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;

        public SubmitReportCommandHandler(IMatchreportingContext context, ReportAccessService access)
        {
            _context = context;
            _access = access;
        }

        public async Task<IResult<Guid>> Handle(SubmitReportCommand request, CancellationToken cancellationToken)
        {
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanEdit, cancellationToken);
            if (report.Status != ReportStatus.Published)
                throw new ApiException("Only a published report can be submitted.");
            // Every answer of the report is loaded, so the state check sees the whole report
            // rather than one question.
            var answers = await _context.Answers.Where(p => p.ReportId == report.Id).ToListAsync(cancellationToken);
            var state = report.GetState(answers);
            if (!state.IsValid)
                throw new ApiException($"Invalid questions: {string.Join(", ", report.Form.Questions().Where(p => state.InvalidQuestions.Contains(p.QuestionId)).Select(p => p.Text))}");
            report.Status = ReportStatus.Submitted;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
