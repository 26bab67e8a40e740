using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetPagedReportsResponse
{
    public Guid ReportId { get; set; }

    public string Title { get; set; } = null!;

    public string? Description { get; set; }

    public DateTime? DueDateUTC { get; set; }

    public ReportStatus Status { get; set; }
}
