using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Forms;
using Welvevex.Matchreporting.Shared.Requests.Identity;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetReportByIdQuery : IRequest<IResult<GetReportByIdResponse>>, IQuery
{
    public Guid ReportId { get; set; }
}

public class GetReportByIdResponse
{
    public Guid ReportId { get; set; }
    
    public string Title { get; set; } = null!;
    
    public string? Description { get; set; }
    
    public DateTime? DueDateUTC { get; set; }
    
    public MatchModel Match { get; set; } = null!;

    public IEnumerable<PersonnelModel> Personnel { get; set; } = null!;

    public Form Form { get; set; } = null!;

    public ReportStateModel State { get; set; } = null!;
    
    public IEnumerable<ReportDataShareModel>? DataShares { get; set; } = null!;

    public ReportAccessPermissions Permissions { get; set; } = null!;
}
