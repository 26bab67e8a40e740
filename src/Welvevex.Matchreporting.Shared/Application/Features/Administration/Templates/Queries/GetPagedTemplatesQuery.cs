/*
 * Serves a paged, searchable list of templates through MediatR, together with the validation rules
 * for the request and the shape of each list item. The handler builds a single query over the
 * templates set. It can keep only templates that have snapshots, and it matches the search text
 * against title or description without regard to case. It projects each template with its
 * snapshots sorted by version. Page number, page size and the sort fields are then passed to
 * ToPaginatedResult, which does the paging and sorting.
 */
using System;
using AutoMapper.QueryableExtensions;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Wrapper;
using AutoMapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Core.Enums;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class GetPagedTemplatesQuery : IRequest<PaginatedResult<TemplateResponseItem>>, IQuery
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; } = 10;
        /// <summary>
        /// Only a value of true filters anything, so null and false both return templates with or
        /// without snapshots.
        /// </summary>
        public bool? WithSnapshotsOnly { get; set; } = false;
        public string[] OrderBy { get; set; }
        public string SearchString { get; set; }

        public GetPagedTemplatesQuery(int pageNumber, int pageSize, string orderBy, bool? withSnapshotsOnly, string searchString)
        {
            PageNumber = pageNumber;
            PageSize = pageSize;
            WithSnapshotsOnly = withSnapshotsOnly;

            SearchString = searchString;

            // A null or whitespace sort string leaves OrderBy null. Otherwise it is split on
            // commas without trimming, so "Title,Description" gives ["Title","Description"], while
            // "Title, Description" keeps the leading space on the second field.
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                OrderBy = orderBy.Split(',');
            }
        }

        /// <summary>
        /// This constructor keeps the property defaults, with PageSize 10 and WithSnapshotsOnly
        /// false, for callers that set properties directly.
        /// </summary>
        public GetPagedTemplatesQuery()
        {
        }
    }

    public class GetPagedTemplatesValidator : AbstractValidator<GetPagedTemplatesQuery>
    {
        private readonly IStringLocalizer<GetPagedTemplatesValidator> _localizer;

        public GetPagedTemplatesValidator(IStringLocalizer<GetPagedTemplatesValidator> localizer)
        {
            _localizer = localizer;

            RuleFor(x => x.PageNumber).GreaterThanOrEqualTo(0);
            // A page size of zero or less fails validation before the handler runs, so the handler
            // never gets an empty page size.
            RuleFor(x => x.PageSize).GreaterThanOrEqualTo(1);

            // The search text is limited to 50 characters; a null search string passes this rule.
            RuleFor(x => x.SearchString).MaximumLength(50);
        }
    }

    public class TemplateResponseItem
    {
        public Guid TemplateId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public IEnumerable<SnapshotResponseItem> Snapshots { get; set; }
    }

    internal class GetPagedTemplatesQueryHandler : IRequestHandler<GetPagedTemplatesQuery, PaginatedResult<TemplateResponseItem>>
    {
        private readonly IMatchreportingContext _context;

        public GetPagedTemplatesQueryHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public Task<PaginatedResult<TemplateResponseItem>> Handle(GetPagedTemplatesQuery request, CancellationToken cancellationToken)
        {
            // The search text is lowercased once here, and each title and description is
            // lowercased inside the query, which makes the Contains match case-insensitive; a null
            // or empty search matches every template.
            var search = request.SearchString?.ToLower();
            var query = _context.Templates
                .Where(p => request.WithSnapshotsOnly != true || p.Snapshots.Any())
                .Where(p => string.IsNullOrEmpty(search) || p.Title.ToLower().Contains(search) || p.Description.ToLower().Contains(search))
                .Select(p => new TemplateResponseItem
                {
                    TemplateId = p.Id,
                    Title = p.Title,
                    Description = p.Description,
                    Snapshots = p.Snapshots.OrderBy(s => s.Version).Select(s => new SnapshotResponseItem { TemplateId = s.TemplateId, Version = s.Version, Title = s.Title }).ToList()
                });
            // ToPaginatedResult returns its result directly rather than a task, so all the work
            // finishes before Handle returns, and the result is wrapped in an already completed
            // task.
            return Task.FromResult(query.ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy));
        }
    }
}
