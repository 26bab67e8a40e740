using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Contracts;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetPreviousQuestionAnswersByIdQuery : IRequest<IResult<GetPreviousQuestionAnswersByIdResponse>>, IQuery
{
    public Guid ReportId { get; set; }

    public Guid QuestionId { get; set; }
}

public class GetPreviousQuestionAnswersByIdResponse
{
    public Guid ReportId { get; set; }

    public Guid QuestionId { get; set; }

    public IEnumerable<PreviousAnswerResponseItem> PreviousReports { get; set; } = null!;
}

public class PreviousAnswerResponseItem
{
    public Guid ReportId { get; set; }

    public MatchModel Match { get; set; } = null!;

    public IEnumerable<AnswerResponseItem> Answers { get; set; } = null!;
}
