/*
 * Lists the reports linked to one match as summary items. The handler filters Reports by MatchId
 * and projects each row to a ReportResponseItem inside the query. It returns the list together
 * with the requested match id.
 */
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {
    public class GetReportsByMatchIdQuery : IQuery<IResult<GetReportsByMatchIdResponse>> {
        public int MatchId { get; set; }
    }

    internal class GetReportsByMatchIdQueryHandler : IRequestHandler<GetReportsByMatchIdQuery, IResult<GetReportsByMatchIdResponse>> {
        private readonly IMatchreportingContext _context;

        public GetReportsByMatchIdQueryHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<GetReportsByMatchIdResponse>> Handle(GetReportsByMatchIdQuery request, CancellationToken cancellationToken) {
            // Because the projection happens in the query, EF Core reads only the selected fields.
            // Reports with no MatchId never match, and an unknown match id gives an empty list
            // rather than an error.
            var reports = await _context.Reports
                .Where(p => p.MatchId == request.MatchId)
                .Select(p => new ReportResponseItem { ReportId = p.Id, Title = p.Title, Description = p.Description, DueDateUTC = p.DueDateUTC, Status = p.Status })
                .ToListAsync(cancellationToken);
            return await Result<GetReportsByMatchIdResponse>.SuccessAsync(new GetReportsByMatchIdResponse { MatchId = request.MatchId, Reports = reports });
        }
    }
}
