/*
 * Stores an automation: a template version, tournament ids, due-date and submit settings, an
 * access list and data shares. Report carries the same settings, list and shares.
 */
#nullable disable
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Core.Entities;

public class Automation
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid TemplateId { get; set; }
    public int Version { get; set; }
    public int PublishDaysBeforeDueDate { get; set; }
    /// <summary>
    /// When FixedDueDateUTC is null, FormExtensions.DueDate adds this offset to the match's
    /// DateUTC. The result is null when either of them is missing.
    /// </summary>
    public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }
    public DateTime? FixedDueDateUTC { get; set; }
    public bool AutoSubmit { get; set; }
    public List<string> TournamentIds { get; set; } = new();
    public List<AccessEntry> AccessList { get; set; } = new();
    public List<DataShare> DataShares { get; set; } = new();
}

public class AccessEntry
{
    /// <summary>
    /// An entry matches a user either by PersonId or by a MatchRole the user holds in the report's
    /// match. Either field may be null.
    /// </summary>
    public int? PersonId { get; set; }
    public MatchRole? Role { get; set; }
    public AccessPolicy Access { get; set; }
    public string Description { get; set; }
}

public class DataShare
{
    public Guid Id { get; set; }
    public Guid? QuestionId { get; set; }
    public Guid SourceTemplateId { get; set; }
    public int SourceVersion { get; set; }
    public Guid SourceQuestionId { get; set; }
}
