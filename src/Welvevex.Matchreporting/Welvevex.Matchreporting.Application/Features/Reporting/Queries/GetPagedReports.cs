/*
 * Pages through the reports the current user may view, optionally narrowed by a case-insensitive
 * search on title or description. The handler loads every report that matches the search, passes
 * them through ViewableAsync, which asks the access service for permissions one report at a time,
 * and then maps, orders and pages the viewable ones in memory. ReportingQueryExtensions is shared
 * with GetReportsByMatchId, which uses both of its methods.
 */
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Shared.Requests.Identity;
using Microsoft.EntityFrameworkCore;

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
            // Split without trimming, so "Title,Status" gives two fields but "Title, Status" gives
            // "Title" and " Status"; a null or blank string leaves OrderBy null.
            OrderBy = orderBy.Split(',');
        }
        SearchString = searchString;
    }

    /// <summary>
    /// Leaves every property at its default, so OrderBy and SearchString stay null and both page
    /// values are zero.
    /// </summary>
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

internal class GetPagedReportsQueryHandler : IRequestHandler<GetPagedReportsQuery, PaginatedResult<GetPagedReportsResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;

    public GetPagedReportsQueryHandler(IMatchreportingContext context, ReportAccessService access)
    {
        _context = context;
        _access = access;
    }

    public async Task<PaginatedResult<GetPagedReportsResponse>> Handle(GetPagedReportsQuery request, CancellationToken cancellationToken)
    {
        // Lowercased once and compared against lowercased columns so the Contains test ignores
        // case; a null or empty search matches every report.
        var search = request.SearchString?.ToLower();
        var reports = await _context.Reports
            .Where(p => string.IsNullOrEmpty(search) || p.Title.ToLower().Contains(search) || p.Description.ToLower().Contains(search))
            .ToListAsync(cancellationToken);
        // Paging runs after this filter, so pages and totals count only viewable reports, though
        // every report matching the search is loaded first.
        var viewable = await _access.ViewableAsync(reports);
        return viewable
            .Select(p => new GetPagedReportsResponse { ReportId = p.Report.Id, Title = p.Report.Title, Description = p.Report.Description, DueDateUTC = p.Report.DueDateUTC, Status = p.Report.Status })
            .AsQueryable()
            .ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy);
    }
}

/// <summary>
/// What the user's side of reporting shares: the reports a user can view, with their permissions.
/// </summary>
internal static class ReportingQueryExtensions
{
    /// <summary>
    /// Awaits one permission lookup per report, in sequence, and keeps the report with its
    /// permissions only when CanView is true; input order is kept, and an empty input gives an
    /// empty list.
    /// </summary>
    public static async Task<List<(Report Report, ReportAccessPermissions Permissions)>> ViewableAsync(this ReportAccessService access, IEnumerable<Report> reports)
    {
        var viewable = new List<(Report, ReportAccessPermissions)>();
        foreach (var report in reports)
        {
            var permissions = await access.GetPermissionsAsync(report);
            if (permissions.CanView)
                viewable.Add((report, permissions));
        }
        return viewable;
    }

    /// <summary>
    /// Maps the same five fields as GetPagedReportsResponse into the list item that
    /// GetReportsByMatchId returns.
    /// </summary>
    public static ReportResponseItem ToResponseItem(this Report report) =>
        new() { ReportId = report.Id, Title = report.Title, Description = report.Description, DueDateUTC = report.DueDateUTC, Status = report.Status };
}
