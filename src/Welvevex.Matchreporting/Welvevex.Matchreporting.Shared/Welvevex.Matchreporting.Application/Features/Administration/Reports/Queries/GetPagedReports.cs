/*
 * Returns reports one page at a time, optionally filtered by a search term and sorted by given
 * fields, each joined with its match data. The query is built from page number, page size, a
 * comma-separated order string and a search string. The validator bounds these values. The handler
 * filters and projects reports in the database, looks up each report's match in a dictionary built
 * from the match data service, then orders and pages the mapped rows in memory.
 */
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using FluentValidation;
using System;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {

    public class GetPagedReportsQuery : IQuery<PaginatedResult<GetPagedReportsResponse>> {

        public int PageNumber { get; set; }

        public int PageSize { get; set; }

        public string[] OrderBy { get; set; }

        public string SearchString { get; set; }

        public GetPagedReportsQuery(int pageNumber, int pageSize, string orderBy, string searchString) {
            PageNumber = pageNumber;
            PageSize = pageSize;
            if (!string.IsNullOrWhiteSpace(orderBy)) {
                // "Title,DueDateUTC" becomes ["Title","DueDateUTC"]. Parts are not trimmed, so
                // "Title, DueDateUTC" yields " DueDateUTC". A null or blank string leaves OrderBy
                // null.
                OrderBy = orderBy.Split(',');
            }
            SearchString = searchString;
        }

        public GetPagedReportsQuery() {}
    }

    public class GetPagedReportsValidator : AbstractValidator<GetPagedReportsQuery> {

        private readonly IStringLocalizer<GetPagedReportsValidator> _localizer;

        public GetPagedReportsValidator(IStringLocalizer<GetPagedReportsValidator> localizer) {
            _localizer = localizer;

            // Page number may be zero, and page size must be at least one.
            RuleFor(x => x.PageNumber)
                .GreaterThanOrEqualTo(0);

            RuleFor(x => x.PageSize)
                .GreaterThanOrEqualTo(1);

            RuleFor(x => x.SearchString)
                .MaximumLength(50);
        }
    }

    public class GetPagedReportsResponse {

        public Guid ReportId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public DateTime? DueDateUTC { get; set; }

        public MatchModel Match { get; set; }

        public ReportStatus Status { get; set; }
    }

    internal class GetPagedReportsQueryHandler : IRequestHandler<GetPagedReportsQuery, PaginatedResult<GetPagedReportsResponse>> {
        private readonly IMatchreportingContext _context;
        private readonly IMatchdataService _matchdata;

        public GetPagedReportsQueryHandler(IMatchreportingContext context, IMatchdataService matchdata) {
            _context = context;
            _matchdata = matchdata;
        }

        public async Task<PaginatedResult<GetPagedReportsResponse>> Handle(GetPagedReportsQuery request, CancellationToken cancellationToken) {
            var search = request.SearchString?.ToLower();
            // Every match is fetched on each call. ToDictionary throws ArgumentException if two
            // matches share a MatchId.
            var matches = (await _matchdata.GetMatchesAsync()).ToDictionary(p => p.MatchId);
            // The search is lower-cased on both sides, so matching ignores case. A null or empty
            // search keeps every report. Only the listed columns are read, and all filtered rows
            // are loaded before paging.
            var reports = await _context.Reports
                .Where(p => string.IsNullOrEmpty(search) || p.Title.ToLower().Contains(search) || p.Description.ToLower().Contains(search))
                .Select(p => new { p.Id, p.Title, p.Description, p.DueDateUTC, p.MatchId, p.Status })
                .ToListAsync(cancellationToken);
            // A report without a MatchId, or whose MatchId is absent from the dictionary, gets a
            // null Match. Ordering and paging run in memory over the already-loaded list.
            return reports.Select(p => new GetPagedReportsResponse {
                ReportId = p.Id,
                Title = p.Title,
                Description = p.Description,
                DueDateUTC = p.DueDateUTC,
                Match = p.MatchId.HasValue ? matches.GetValueOrDefault(p.MatchId.Value) : null,
                Status = p.Status
            }).AsQueryable().ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy);
        }
    }
}
