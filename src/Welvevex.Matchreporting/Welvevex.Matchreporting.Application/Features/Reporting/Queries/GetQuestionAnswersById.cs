/*
 * Returns the answer rows and the answer status of one question in one report. Unlike the other
 * report queries, it loads the report directly by key and checks access itself. The caller passes
 * if they can view the report or, failing that, if a viewable report of the same match shares this
 * question through a data share whose source template and version equal this report's.
 * AnswerResponseItem is reused by GetPreviousQuestionAnswersById.
 */
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Contracts;
using Welvevex.Matchreporting.Core.Enums;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;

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

internal class GetQuestionAnswersByIdQueryHandler : IRequestHandler<GetQuestionAnswersByIdQuery, IResult<GetQuestionAnswersByIdResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;

    public GetQuestionAnswersByIdQueryHandler(IMatchreportingContext context, ReportAccessService access)
    {
        _context = context;
        _access = access;
    }

    public async Task<IResult<GetQuestionAnswersByIdResponse>> Handle(GetQuestionAnswersByIdQuery request, CancellationToken cancellationToken)
    {
        // Report and question are resolved before the access check, so a missing report or
        // question gives NotFound rather than Forbidden.
        var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        var question = report.Form.Questions().FirstOrDefault(p => p.QuestionId == request.QuestionId) ?? throw new NotFoundException("Question not found.");
        // The direct permission is checked first; the data-share path, which queries more reports,
        // runs only when that permission lacks CanView.
        if (!(await _access.GetPermissionsAsync(report)).CanView && !await CanViewThroughDataShareAsync(report, question.QuestionId, cancellationToken))
            throw new ForbiddenException();
        var answers = await _context.Answers.Where(p => p.ReportId == report.Id && p.QuestionId == question.QuestionId).ToListAsync(cancellationToken);
        return await Result<GetQuestionAnswersByIdResponse>.SuccessAsync(new GetQuestionAnswersByIdResponse
        {
            ReportId = report.Id,
            QuestionId = question.QuestionId,
            Status = question.GetStatus(answers),
            Rows = answers.Select(p => new AnswerResponseItem { AnswerId = p.Id, Data = p.Data }).ToList()
        });
    }

    /// <summary>A report of the same match that the user can view shares this question of this report's snapshot.</summary>
    private async Task<bool> CanViewThroughDataShareAsync(Report report, Guid questionId, CancellationToken cancellationToken)
    {
        // Sharing reports are found by match, so a report without one can never be reached this
        // way.
        if (!report.MatchId.HasValue)
            return false;
        // Loads every other report of the same match, then filters in memory to those holding a
        // share that names this question, this template and this version; a share that points at
        // an older version grants nothing.
        var sharing = (await _context.Reports.Where(p => p.MatchId == report.MatchId && p.Id != report.Id).ToListAsync(cancellationToken))
            .Where(p => p.DataShares.Any(s => s.SourceQuestionId == questionId && s.SourceTemplateId == report.TemplateId && s.SourceVersion == report.Version));
        // Returns on the first viewable sharing report, so no further permission lookups run.
        foreach (var other in sharing)
            if ((await _access.GetPermissionsAsync(other)).CanView)
                return true;
        return false;
    }
}
