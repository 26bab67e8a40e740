/*
 * Returns everything needed to show one report: its fields and form, its match and personnel from
 * match data, its state computed from all its answers, the caller's permissions, and the questions
 * it borrows from other reports. The report comes through GetReportAsync with a CanView check,
 * which also yields the permissions that are returned unchanged. Data shares are resolved one at a
 * time, with one database query each, after the report's answers are loaded.
 */
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Forms;
using Welvevex.Matchreporting.Shared.Requests.Identity;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Microsoft.EntityFrameworkCore;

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

internal class GetReportByIdQueryHandler : IRequestHandler<GetReportByIdQuery, IResult<GetReportByIdResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly ReportAccessService _access;
    private readonly IMatchdataService _matchdata;

    public GetReportByIdQueryHandler(IMatchreportingContext context, ReportAccessService access, IMatchdataService matchdata)
    {
        _context = context;
        _access = access;
        _matchdata = matchdata;
    }

    public async Task<IResult<GetReportByIdResponse>> Handle(GetReportByIdQuery request, CancellationToken cancellationToken)
    {
        var (report, permissions) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanView, cancellationToken);
        var answers = await _context.Answers.Where(p => p.ReportId == report.Id).ToListAsync(cancellationToken);
        var dataShares = new List<ReportDataShareModel>();
        // Shares resolve only against reports of the same match, so a report without a match skips
        // the loop and returns an empty DataShares list.
        foreach (var share in report.MatchId.HasValue ? report.DataShares : new List<DataShare>())
        {
            // Takes the first report of this match with the share's source template and version;
            // if none exists, or its form lacks the source question, the share is dropped without
            // an error.
            var shared = await _context.Reports.FirstOrDefaultAsync(p => p.MatchId == report.MatchId && p.TemplateId == share.SourceTemplateId && p.Version == share.SourceVersion, cancellationToken);
            var question = shared?.Form.Questions().FirstOrDefault(p => p.QuestionId == share.SourceQuestionId);
            if (question != null)
                dataShares.Add(new ReportDataShareModel { ShowAtQuestionId = share.QuestionId, SharedReportId = shared.Id, SharedReportTitle = shared.Title, SharedQuestion = question });
        }

        return await Result<GetReportByIdResponse>.SuccessAsync(new GetReportByIdResponse
        {
            ReportId = report.Id,
            Title = report.Title,
            Description = report.Description,
            DueDateUTC = report.DueDateUTC,
            Match = report.MatchId.HasValue ? await _matchdata.GetMatchAsync(report.MatchId.Value) : null,
            Personnel = report.MatchId.HasValue ? await _matchdata.GetPersonnelAsync(report.MatchId.Value) : new List<PersonnelModel>(),
            Form = report.Form,
            State = report.GetState(answers),
            DataShares = dataShares,
            Permissions = permissions
        });
    }
}
