using AutoMapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Forms;

namespace Welvevex.Matchreporting.Application.Services;

/// <summary>
/// The rules that the handlers of templates, automations and reports share.
/// </summary>
public static class FormExtensions
{
    public static IEnumerable<Question> Questions(this Form form) => form?.Sections.SelectMany(p => p.Questions) ?? Enumerable.Empty<Question>();

    /// <summary>The fixed due date, else the match's date plus the offset.</summary>
    public static DateTime? DueDate(DateTime? fixedDueDateUtc, TimeSpan? syncDueDateFromMatchWithOffset, MatchModel match) =>
        fixedDueDateUtc ?? match?.DateUTC + syncDueDateFromMatchWithOffset;

    /// <summary>The snapshot of the template's version; NotFoundException when there is none.</summary>
    public static async Task<TemplateSnapshot> GetSnapshotAsync(this IMatchreportingContext context, Guid templateId, int version, CancellationToken cancellationToken = default) =>
        await context.TemplateSnapshots.FindAsync(new object[] { templateId, version }, cancellationToken) ?? throw new NotFoundException("Snapshot not found.");

    /// <summary>
    /// Checks that the data share's source snapshot and question exist and that its QuestionId, if given, is a
    /// question of the target form; gives the share with the texts that its response names.
    /// </summary>
    public static async Task<DataShareResponseItem> DescribeAsync(this IMatchreportingContext context, DataShare share, Form target)
    {
        var snapshot = await context.GetSnapshotAsync(share.SourceTemplateId, share.SourceVersion);
        var source = snapshot.Form.Questions().FirstOrDefault(p => p.QuestionId == share.SourceQuestionId) ?? throw new NotFoundException("Question not found in the snapshot.");
        var question = share.QuestionId.HasValue
            ? target.Questions().FirstOrDefault(p => p.QuestionId == share.QuestionId) ?? throw new NotFoundException("Question not found in the form.")
            : null;
        return new DataShareResponseItem
        {
            DataShareId = share.Id,
            QuestionId = share.QuestionId,
            QuestionText = question?.Text,
            SourceTemplateId = share.SourceTemplateId,
            SourceVersion = share.SourceVersion,
            SourceSnapshotTitle = snapshot.Title,
            SourceQuestionId = share.SourceQuestionId,
            SourceQuestionText = source.Text
        };
    }

    /// <summary>The report's state: a question's rows are its answers, valid by Question.IsValid.</summary>
    public static ReportStateModel GetState(this Report report, IEnumerable<Answer> answers)
    {
        var invalid = report.Form.Questions().Where(p => !p.IsValid(answers.Rows(p.QuestionId))).Select(p => p.QuestionId).ToList();
        return new ReportStateModel { ReportId = report.Id, Status = report.Status, IsValid = invalid.Count == 0, InvalidQuestions = invalid };
    }

    /// <summary>Unanswered without rows, else Valid or Invalid.</summary>
    public static AnswerStatus GetStatus(this Question question, IEnumerable<Answer> answers)
    {
        var rows = answers.Rows(question.QuestionId);
        return rows.Count == 0 ? AnswerStatus.Unanswered : question.IsValid(rows) ? AnswerStatus.Valid : AnswerStatus.Invalid;
    }

    private static List<IValueRetriever> Rows(this IEnumerable<Answer> answers, Guid questionId) =>
        answers.Where(p => p.QuestionId == questionId).Select(p => (IValueRetriever)p.Data).ToList();
}

public class DataShareProfile : Profile
{
    public DataShareProfile()
    {
        CreateMap<DataShareResponseItem, Features.Administration.Automations.Models.DataShareResponseItem>();
    }
}
