/*
 * Returns, for one question of a report, the answers given to that same question in earlier
 * reports from the same template that involved a chosen team. The handler loads the report through
 * GetReportAsync with a CanView check, finds the question in the report's form, and loads all
 * matches from match data into a dictionary keyed by match id. Candidate reports are filtered in
 * the database by template and status, then in memory by match date and team, newest first, and
 * cut to the question's ShowNPreviousAnswers. The answers for the kept reports come from one query
 * and are grouped per report.
 */
using Welvevex.Matchreporting.Application.Features.Models;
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
using Welvevex.Matchreporting.Application.Interfaces.Services;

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

internal class GetPreviousQuestionAnswersByIdQueryHandler : IRequestHandler<GetPreviousQuestionAnswersByIdQuery, IResult<GetPreviousQuestionAnswersByIdResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;
    private readonly IMatchdataService _matchdata;

    public GetPreviousQuestionAnswersByIdQueryHandler(IMatchreportingContext context, ReportAccessService access, IMatchdataService matchdata)
    {
        _context = context;
        _access = access;
        _matchdata = matchdata;
    }

    public async Task<IResult<GetPreviousQuestionAnswersByIdResponse>> Handle(GetPreviousQuestionAnswersByIdQuery request, CancellationToken cancellationToken)
    {
        var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanView, cancellationToken);
        var question = report.Form.Questions().FirstOrDefault(p => p.QuestionId == request.QuestionId) ?? throw new NotFoundException("Question not found.");

        var matches = (await _matchdata.GetMatchesAsync()).ToDictionary(p => p.MatchId);
        var previous = new List<PreviousAnswerResponseItem>();
        // Without a template, a match, or match data for that match there is nothing to compare
        // against, so the response carries an empty list instead of an error.
        if (report.TemplateId.HasValue && report.MatchId.HasValue && matches.TryGetValue(report.MatchId.Value, out var match))
        {
            // The question chooses which side to follow: a HomeTeam target takes the home side's
            // id, any other target the away side's.
            var teamId = (question.PreviousAnswersTarget == TargetMatch.HomeTeam ? match.HomeTeam : match.AwayTeam)?.Id;
            // Only submitted or closed reports of the same template count; the current report
            // drops out later through the strict earlier-date test, as do other reports of the
            // same match.
            var reports = await _context.Reports
                .Where(p => p.TemplateId == report.TemplateId && p.MatchId != null && (p.Status == ReportStatus.Submitted || p.Status == ReportStatus.Closed))
                .Select(p => new { p.Id, p.MatchId })
                .ToListAsync(cancellationToken);
            // Reports whose match is absent from match data are dropped before the indexer runs,
            // since it would throw for them. Example: with ShowNPreviousAnswers 3 and five earlier
            // matches of the team, the three most recent are kept.
            var latest = reports
                .Where(p => matches.ContainsKey(p.MatchId.Value))
                .Select(p => (p.Id, Match: matches[p.MatchId.Value]))
                .Where(p => p.Match.DateUTC < match.DateUTC && (p.Match.HomeTeam?.Id == teamId || p.Match.AwayTeam?.Id == teamId))
                .OrderByDescending(p => p.Match.DateUTC)
                .Take(question.ShowNPreviousAnswers)
                .ToList();
            var ids = latest.Select(p => p.Id).ToList();
            // ids is a local list, so Entity Framework turns the Contains test into a single IN
            // query instead of one query per report.
            var answers = await _context.Answers.Where(p => ids.Contains(p.ReportId) && p.QuestionId == question.QuestionId).ToListAsync(cancellationToken);
            // Keeps the newest-first order of latest; a report with no answer to this question
            // still appears, with an empty Answers list.
            previous = latest.Select(p => new PreviousAnswerResponseItem
            {
                ReportId = p.Id,
                Match = p.Match,
                Answers = answers.Where(a => a.ReportId == p.Id).Select(a => new AnswerResponseItem { AnswerId = a.Id, Data = a.Data }).ToList()
            }).ToList();
        }
        return await Result<GetPreviousQuestionAnswersByIdResponse>.SuccessAsync(new GetPreviousQuestionAnswersByIdResponse { ReportId = report.Id, QuestionId = question.QuestionId, PreviousReports = previous });
    }
}
