/*
 * Stores a report with its Form, status, due-date settings, access list and data shares. It also
 * stores the answers given to the form's questions and the files attached to answer fields.
 */
#nullable disable
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Forms;

namespace Welvevex.Matchreporting.Core.Entities;

public class Report
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Prefix { get; set; }
    public Guid? TemplateId { get; set; }
    public int? Version { get; set; }
    public Guid? AutomationId { get; set; }
    /// <summary>
    /// A null MatchId gives the user no match roles, so only access entries that name a person id
    /// apply.
    /// </summary>
    public int? MatchId { get; set; }
    public Form Form { get; set; }
    public ReportStatus Status { get; set; }
    public DateTime? DueDateUTC { get; set; }
    public int PublishDaysBeforeDueDate { get; set; }
    public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }
    public bool AutoSubmit { get; set; }
    public List<AccessEntry> AccessList { get; set; } = new();
    public List<DataShare> DataShares { get; set; } = new();
}

public class Answer
{
    public Guid Id { get; set; }
    public Guid ReportId { get; set; }
    public Guid QuestionId { get; set; }
    /// <summary>
    /// FormExtensions reads Data as an IValueRetriever. All answers with the same QuestionId
    /// together form that question's rows.
    /// </summary>
    public AnswerRowModel Data { get; set; }
    public ReviewModel? Review { get; set; }
}

public class ReportFile
{
    public Guid Id { get; set; }
    public Guid ReportId { get; set; }
    public Guid QuestionId { get; set; }
    public Guid FieldId { get; set; }
    public int Filenumber { get; set; }
    public string UntrustedFilename { get; set; }
    public string Filename { get; set; }
    public string ContentType { get; set; }
    public long Size { get; set; }
}
