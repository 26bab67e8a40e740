using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Contracts;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetQuestionAnswersByIdQuery : IRequest<IResult<GetQuestionAnswersByIdResponse>>, IQuery
{
    public Guid ReportId { get; set; }

    public Guid QuestionId { get; set; }
}

public class GetQuestionAnswersByIdResponse
{
    public Guid ReportId { get; set; }

    public Guid QuestionId { get; set; }

    public AnswerStatus Status { get; set; }

    public IEnumerable<AnswerResponseItem> Rows { get; set; } = null!;
}

public class AnswerResponseItem
{
    public Guid AnswerId { get; set; }
    public AnswerRowModel Data { get; set; } = null!;
}
