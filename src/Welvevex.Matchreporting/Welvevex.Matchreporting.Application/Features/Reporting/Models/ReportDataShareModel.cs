/*
 * Pairs a question taken from another report with that report's id and title, and with the local
 * question to show it at.
 */
using Welvevex.Matchreporting.Forms;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models;

public class ReportDataShareModel
{
    public Guid? ShowAtQuestionId { get; set; }
    public Guid SharedReportId { get; set; }
    public string SharedReportTitle { get; set; } = null!;
    public Question SharedQuestion { get; set; } = null!;
}
