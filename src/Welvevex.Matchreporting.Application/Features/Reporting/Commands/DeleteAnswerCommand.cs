/*
 * Removes one stored answer from a report. The handler loads the report with a CanEdit predicate,
 * allows changes only while the report is published, and looks the answer up by its id together
 * with the report and question ids, so an answer belonging to another report or question is
 * reported as not found rather than deleted. The removal is saved before success is returned.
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
    public class DeleteAnswerCommand : IRequest<IResult>, ICommand
    {
        public Guid ReportId { get; set; }
        public Guid QuestionId { get; set; }
        public Guid AnswerId { get; set; }
    }

    public class DeleteAnswerCommandValidator : AbstractValidator<DeleteAnswerCommand>
    {
        public DeleteAnswerCommandValidator()
        {

        }
    }

    internal class DeleteAnswerCommandHandler : IRequestHandler<DeleteAnswerCommand, IResult>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;

        public DeleteAnswerCommandHandler(IMatchreportingContext context, ReportAccessService access)
        {
            _context = context;
            _access = access;
        }

        public async Task<IResult> Handle(DeleteAnswerCommand request, CancellationToken cancellationToken)
        {
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanEdit, cancellationToken);
            // The same Published rule as AddOrEditAnswerCommand, so answers are frozen once the
            // report is submitted or closed.
            if (report.Status != ReportStatus.Published)
                throw new ApiException("Answers can only be changed while the report is published.");
            // Unlike AddOrEditAnswerCommand, the question id is not checked against the form, only
            // against the answer's stored QuestionId.
            var answer = await _context.Answers.FirstOrDefaultAsync(p => p.Id == request.AnswerId && p.ReportId == report.Id && p.QuestionId == request.QuestionId, cancellationToken) ?? throw new NotFoundException("Answer not found.");
            _context.Answers.Remove(answer);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result.SuccessAsync();
        }
    }
}
