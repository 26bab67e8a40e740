using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using FluentValidation;
using System;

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
                OrderBy = orderBy.Split(',');
            }
            SearchString = searchString;
        }

        public GetPagedReportsQuery() {}
    }

    public class GetPagedMatchesValidator : AbstractValidator<GetPagedReportsQuery> {

        private readonly IStringLocalizer<GetPagedMatchesValidator> _localizer;

        public GetPagedMatchesValidator(IStringLocalizer<GetPagedMatchesValidator> localizer) {
            _localizer = localizer;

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
}
