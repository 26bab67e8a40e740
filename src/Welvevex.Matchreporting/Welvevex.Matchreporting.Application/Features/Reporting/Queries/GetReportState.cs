using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetReportStateQuery : IRequest<IResult<ReportStateModel>>, IQuery
{
    public Guid ReportId { get; set; }
}
