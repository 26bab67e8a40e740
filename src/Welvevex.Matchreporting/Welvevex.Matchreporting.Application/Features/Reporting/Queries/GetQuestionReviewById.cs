/*
 * Returns the review data attached to answers of one question in a report the user can view. The
 * handler resolves the report through GetReportAsync with a CanView check and looks the question
 * up in the report's form. It then loads that question's answers and keeps only those with a
 * review, one row per answer, each keyed by the answer's id.
 */
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetQuestionReviewByIdQuery : IRequest<IResult<GetQuestionReviewByIdResponse>>, IQuery
{
    public Guid ReportId { get; set; }

    public Guid QuestionId { get; set; }
}

public class GetQuestionReviewByIdResponse
{
    public Guid ReportId { get; set; }

    public Guid QuestionId { get; set; }

    public IEnumerable<ReviewRowResponse> Rows { get; set; } = null!;
}

public class ReviewRowResponse
{
    public Guid AnswerId { get; set; }

    public ReviewModel Data { get; set; } = null!;
}

internal class GetQuestionReviewByIdQueryHandler : IRequestHandler<GetQuestionReviewByIdQuery, IResult<GetQuestionReviewByIdResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;

    public GetQuestionReviewByIdQueryHandler(IMatchreportingContext context, ReportAccessService access)
    {
        _context = context;
        _access = access;
    }

    public async Task<IResult<GetQuestionReviewByIdResponse>> Handle(GetQuestionReviewByIdQuery request, CancellationToken cancellationToken)
    {
        var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanView, cancellationToken);
        // A question id missing from the report's form gives NotFound, even if stored answers
        // carry that id.
        var question = report.Form.Questions().FirstOrDefault(p => p.QuestionId == request.QuestionId) ?? throw new NotFoundException("Question not found.");
        var answers = await _context.Answers.Where(p => p.ReportId == report.Id && p.QuestionId == question.QuestionId).ToListAsync(cancellationToken);
        return await Result<GetQuestionReviewByIdResponse>.SuccessAsync(new GetQuestionReviewByIdResponse
        {
            ReportId = report.Id,
            QuestionId = question.QuestionId,
            Rows = answers.Where(p => p.Review != null).Select(p => new ReviewRowResponse { AnswerId = p.Id, Data = p.Review }).ToList()
        });
    }
}
