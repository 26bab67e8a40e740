using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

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
