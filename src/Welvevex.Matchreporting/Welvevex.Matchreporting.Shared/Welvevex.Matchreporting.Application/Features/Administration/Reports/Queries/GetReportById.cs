/*
 * Builds the full administrative view of one report. The handler loads the report by id, copies
 * its scalar fields and fetches the linked match when MatchId is set. It maps the stored form to
 * FormModel with AutoMapper and projects the access list. It then describes each data share
 * against the report's form and returns everything in one response.
 */
using AutoMapper;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using FluentValidation;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {
    public class GetReportByIdQuery : IQuery<IResult<GetReportByIdResponse>> {
        public Guid ReportId { get; set; }
    }

    internal class GetReportByIdQueryHandler : IRequestHandler<GetReportByIdQuery, IResult<GetReportByIdResponse>> {
        private readonly IMatchreportingContext _context;
        private readonly IMatchdataService _matchdata;
        private readonly IMapper _mapper;

        public GetReportByIdQueryHandler(IMatchreportingContext context, IMatchdataService matchdata, IMapper mapper) {
            _context = context;
            _matchdata = matchdata;
            _mapper = mapper;
        }

        public async Task<IResult<GetReportByIdResponse>> Handle(GetReportByIdQuery request, CancellationToken cancellationToken) {
            // An unknown id throws NotFoundException.
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            // Unlike report creation, a match id the service cannot resolve does not throw here;
            // Match is simply whatever GetMatchAsync returns.
            var response = new GetReportByIdResponse {
                ReportId = report.Id,
                Title = report.Title,
                Description = report.Description,
                Prefix = report.Prefix,
                PublishDaysBeforeDueDate = report.PublishDaysBeforeDueDate,
                SyncDueDateFromMatchWithOffset = report.SyncDueDateFromMatchWithOffset,
                DueDateUTC = report.DueDateUTC,
                AutoSubmit = report.AutoSubmit,
                Status = report.Status,
                Match = report.MatchId.HasValue ? await _matchdata.GetMatchAsync(report.MatchId.Value) : null,
                Form = _mapper.Map<FormModel>(report.Form),
                AccessList = report.AccessList.Select(p => new AccessResponseItem { PersonId = p.PersonId, Role = p.Role, Access = p.Access, Description = p.Description }).ToList()
            };
            // Shares are described one at a time, each awaited DescribeAsync result added to the
            // list the constructor created. The response therefore keeps the report's share order,
            // and a report with no shares yields an empty list.
            foreach (var share in report.DataShares) {
                response.DataShares.Add(await _context.DescribeAsync(share, report.Form));
            }
            return await Result<GetReportByIdResponse>.SuccessAsync(response);
        }
    }
}
