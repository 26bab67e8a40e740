/*
 * Holds the access flags for one report; the report queries filter on CanView.
 */
namespace Welvevex.Matchreporting.Shared.Requests.Identity;

public class ReportAccessPermissions
{
    public Guid ReportId { get; set; }
    public bool IsAdmin { get; set; }
    public bool CanReview { get; set; }
    public bool CanEdit { get; set; }
    public bool CanView { get; set; }
}
