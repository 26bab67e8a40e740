using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Shared.Requests.Identity;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetReportsByMatchIdQuery : IRequest<IResult<GetReportsByMatchIdResponse>>, IQuery
{
    public int MatchId { get; set; }
}

public class GetReportsByMatchIdResponse
{
    public MatchModel Match { get; set; } = null!;

    public IEnumerable<PersonnelModel> Personnel { get; set; } = null!;

    public IEnumerable<ReportResponseItem> Reports { get; set; } = null!;

    public IEnumerable<ReportAccessPermissions> Permissions { get; set; } = null!;
}
