/*
 * Stores a reviewer's verdict on one answer of a submitted report. The validator rejects a missing
 * Review; the handler loads the report with a CanReview predicate, insists on Submitted status,
 * finds the answer by id within the given report and question, replaces its Review, saves, and
 * returns the answer id with the stored review.
 */
using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class ReviewQuestionCommand : IRequest<IResult<ReviewRowResponse>>, ICommand
    {
        public Guid ReportId { get; set; }
        public Guid QuestionId { get; set; }
        public Guid AnswerId { get; set; }
        public ReviewModel Review { get; set; }
    }

    public class ReviewQuestionCommandValidator : AbstractValidator<ReviewQuestionCommand>
    {
        public ReviewQuestionCommandValidator()
        {
            // NotEmpty fails for a null Review.
            RuleFor(x => x.Review).NotEmpty();
        }
    }

    internal class ReviewQuestionCommandHandler : IRequestHandler<ReviewQuestionCommand, IResult<ReviewRowResponse>>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;

        public ReviewQuestionCommandHandler(IMatchreportingContext context, ReportAccessService access)
        {
            _context = context;
            _access = access;
        }

        public async Task<IResult<ReviewRowResponse>> Handle(ReviewQuestionCommand request, CancellationToken cancellationToken)
        {
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanReview, cancellationToken);
            // Reviews are accepted only in Submitted, while the answer commands require Published,
            // so answers and reviews are never editable in the same status; a closed report also
            // fails here.
            if (report.Status != ReportStatus.Submitted)
                throw new ApiException("Only a submitted report can be reviewed.");
            var answer = await _context.Answers.FirstOrDefaultAsync(p => p.Id == request.AnswerId && p.ReportId == report.Id && p.QuestionId == request.QuestionId, cancellationToken) ?? throw new NotFoundException("Answer not found.");
            // The previous review is overwritten, not merged: comment and rating are replaced
            // together.
            answer.Review = request.Review;
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<ReviewRowResponse>.SuccessAsync(new ReviewRowResponse { AnswerId = answer.Id, Data = answer.Review });
        }
    }
}
