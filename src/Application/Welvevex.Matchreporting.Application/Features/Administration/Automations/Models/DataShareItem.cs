/*
 * Response shape describing one data share. AutoMapper fills it from the context's description of
 * a share in the add-share and get-automation handlers.
 */
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;

public class DataShareResponseItem
{
    public Guid DataShareId { get; set; }
    public Guid? QuestionId { get; set; }
    public string QuestionText { get; set; }
    public Guid SourceTemplateId { get; set; }
    public int SourceVersion { get; set; }
    public string SourceSnapshotTitle { get; set; }
    public Guid SourceQuestionId { get; set; }
    public string SourceQuestionText { get; set; }
}
