/*
 * Creates or replaces the stored answer to one question of a report. The handler loads the report
 * with GetReportAsync, passing the access service and a CanEdit predicate, finds the question in
 * the report's form, refuses unless the report is published, and checks that the answer covers
 * exactly the question's fields. With an AnswerId it overwrites that answer's data; without one it
 * adds a new answer with a fresh id. Either way it saves and returns the answer's id and data.
 */
using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class AddOrEditAnswerCommand : IRequest<IResult<AnswerResponseItem>>, ICommand
    {
        public Guid ReportId { get; set; }
        public Guid QuestionId { get; set; }
        public Guid? AnswerId { get; set; }
        public AnswerRowModel Answer { get; set; }
    }

    public class AddOrEditAnswerCommandValidator : AbstractValidator<AddOrEditAnswerCommand>
    {
        public AddOrEditAnswerCommandValidator()
        {
        }
    }

    internal class AddOrEditAnswerCommandHandler : IRequestHandler<AddOrEditAnswerCommand, IResult<AnswerResponseItem>>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;

        public AddOrEditAnswerCommandHandler(IMatchreportingContext context, ReportAccessService access)
        {
            _context = context;
            _access = access;
        }

        public async Task<IResult<AnswerResponseItem>> Handle(AddOrEditAnswerCommand request, CancellationToken cancellationToken)
        {
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanEdit, cancellationToken);
            // The question is looked up before the status check, so an unknown question reports
            // not found even on a report that is not published.
            var question = report.Form.Questions().FirstOrDefault(p => p.QuestionId == request.QuestionId) ?? throw new NotFoundException("Question not found.");
            if (report.Status != ReportStatus.Published)
                throw new ApiException("Answers can only be changed while the report is published.");
            // Both sides are sorted, so order does not matter: answer {B, A} matches question {A,
            // B}. Duplicates do not collapse, so answer {A, A} fails against {A}. A null Answer
            // becomes an empty list and passes only for a question with no fields.
            var fieldIds = request.Answer?.Fields.Select(p => p.FieldId).OrderBy(p => p) ?? Enumerable.Empty<Guid>();
            if (!fieldIds.SequenceEqual(question.Fields.Select(p => p.FieldId).OrderBy(p => p)))
                throw new ApiException("The answer must hold exactly the fields of the question.");

            Answer answer;
            if (request.AnswerId.HasValue)
            {
                // Scoped to this report and question, so an answer id from elsewhere is not found.
                answer = await _context.Answers.FirstOrDefaultAsync(p => p.Id == request.AnswerId && p.ReportId == report.Id && p.QuestionId == question.QuestionId, cancellationToken) ?? throw new NotFoundException("Answer not found.");
                answer.Data = request.Answer;
            }
            else
            {
                answer = new Answer { Id = Guid.NewGuid(), ReportId = report.Id, QuestionId = question.QuestionId, Data = request.Answer };
                _context.Answers.Add(answer);
            }
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<AnswerResponseItem>.SuccessAsync(new AnswerResponseItem { AnswerId = answer.Id, Data = answer.Data });
        }
    }
}
