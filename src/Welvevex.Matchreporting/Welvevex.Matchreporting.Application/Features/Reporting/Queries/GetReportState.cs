/*
 * Recomputes the state of a report from all of its stored answers, for a user who can view it. It
 * makes the same GetReportAsync check and the same GetState call as GetReportById, so the state
 * can be refreshed without also loading the form, the match and the data shares.
 */
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Microsoft.EntityFrameworkCore;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetReportStateQuery : IRequest<IResult<ReportStateModel>>, IQuery
{
    public Guid ReportId { get; set; }
}

internal class GetReportStateQueryHandler : IRequestHandler<GetReportStateQuery, IResult<ReportStateModel>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;

    public GetReportStateQueryHandler(IMatchreportingContext context, ReportAccessService access)
    {
        _context = context;
        _access = access;
    }

    public async Task<IResult<ReportStateModel>> Handle(GetReportStateQuery request, CancellationToken cancellationToken)
    {
        var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanView, cancellationToken);
        // Every answer of the report is passed, so the state covers all of its questions at once.
        var answers = await _context.Answers.Where(p => p.ReportId == report.Id).ToListAsync(cancellationToken);
        return await Result<ReportStateModel>.SuccessAsync(report.GetState(answers));
    }
}
