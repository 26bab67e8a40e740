using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetPagedReportsQuery : IQuery<PaginatedResult<GetPagedReportsResponse>>
{
    public int PageNumber { get; set; }

    public int PageSize { get; set; }

    public string[] OrderBy { get; set; }

    public string SearchString { get; set; }

    public GetPagedReportsQuery(int pageNumber, int pageSize, string orderBy, string searchString)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(',');
        }
        SearchString = searchString;
    }

    public GetPagedReportsQuery()
    {
    }
}

public class GetPagedReportsResponse
{
    public Guid ReportId { get; set; }

    public string Title { get; set; } = null!;

    public string? Description { get; set; }

    public DateTime? DueDateUTC { get; set; }

    public ReportStatus Status { get; set; }
}
