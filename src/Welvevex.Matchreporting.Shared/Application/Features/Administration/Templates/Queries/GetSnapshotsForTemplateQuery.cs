/*
 * Lists the snapshots of one template, each with its template id, version and title. An optional
 * search is matched case-insensitively against the snapshot title, and comma-separated sort fields
 * are applied on top of a base ordering by version. The validator requires a template id and
 * limits the search length. The handler does not check that the template exists, so an unknown id
 * gives a successful empty list rather than an error.
 */
using System;
using System.Collections.Generic;
using AutoMapper.QueryableExtensions;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class GetSnapshotsForTemplateQuery : IRequest<IResult<IEnumerable<SnapshotResponseItem>>>, IQuery
    {
        /// <summary>
        /// This constructor leaves OrderBy and SearchString null, so the handler returns every
        /// snapshot of the template in version order.
        /// </summary>
        public GetSnapshotsForTemplateQuery(Guid templateId)
        {
            TemplateId = templateId;
        }

        public Guid TemplateId { get; set; }
        public string[] OrderBy { get; set; }
        public string SearchString { get; set; }

        public GetSnapshotsForTemplateQuery(Guid templateId, string orderBy, string searchString)
        {
            TemplateId = templateId;
            SearchString = searchString;
            // Only null or "" skips the split. Unlike the paged templates query, a whitespace-only
            // string is still split, producing a sort field made only of blanks.
            if (string.IsNullOrEmpty(orderBy))
            {
                return;
            }

            OrderBy = orderBy.Split(',');
        }
    }

    public class GetSnapshotsForTemplateQueryValidator : AbstractValidator<GetSnapshotsForTemplateQuery>
    {
        private readonly IStringLocalizer<GetSnapshotsForTemplateQueryValidator> _localizer;

        public GetSnapshotsForTemplateQueryValidator(IStringLocalizer<GetSnapshotsForTemplateQueryValidator> localizer)
        {
            _localizer = localizer;

            // NotEmpty rejects Guid.Empty, so a request must name a real template id.
            RuleFor(x => x.TemplateId).NotEmpty();

            RuleFor(x => x.SearchString).MaximumLength(50);
        }
    }

    internal class GetSnapshotsForTemplateQueryHandler : IRequestHandler<GetSnapshotsForTemplateQuery, IResult<IEnumerable<SnapshotResponseItem>>>
    {
        private readonly IMatchreportingContext _context;

        public GetSnapshotsForTemplateQueryHandler(IMatchreportingContext context)
        {
            _context = context;
        }

        public async Task<IResult<IEnumerable<SnapshotResponseItem>>> Handle(GetSnapshotsForTemplateQuery request, CancellationToken cancellationToken)
        {
            var search = request.SearchString?.ToLower();
            var query = _context.TemplateSnapshots
                .Where(p => p.TemplateId == request.TemplateId)
                .Where(p => string.IsNullOrEmpty(search) || p.Title.ToLower().Contains(search))
                .Select(p => new SnapshotResponseItem { TemplateId = p.TemplateId, Version = p.Version, Title = p.Title });
            // Version order is applied first and OrderByDynamic is applied to that ordered query.
            // ToList then runs the query and puts the materialized list into a successful result.
            return await Result<IEnumerable<SnapshotResponseItem>>.SuccessAsync(query.OrderBy(p => p.Version).OrderByDynamic(request.OrderBy).ToList());
        }
    }
}
