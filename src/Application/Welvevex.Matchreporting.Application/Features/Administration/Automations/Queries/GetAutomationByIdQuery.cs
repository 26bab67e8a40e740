/*
 * Returns one automation with everything an editor needs: its settings, the template snapshot it
 * points at, its tournaments, access entries and described data shares. The handler throws
 * NotFoundException for an unknown id and loads the snapshot for the automation's template
 * version. It then builds the response from the automation and the match-data service. Data share
 * descriptions are produced against the automation's own snapshot form, the same way
 * AddDataShareCommand describes a share when it is added.
 */
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;
using AutoMapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class GetAutomationByIdQuery : IRequest<IResult<GetAutomationByIdResponse>>, IQuery
{
    public Guid AutomationId { get; set; }
}

public class GetAutomationByIdResponse
{
    /// <summary>
    /// The collections start empty, so the handler can append data shares one by one and callers
    /// never meet a null list when an automation has none.
    /// </summary>
    public GetAutomationByIdResponse()
    {
        Tournaments = new List<TournamentResponseItem>();
        AccessList = new List<AccessResponseItem>();
        DataShares = new List<DataShareResponseItem>();
    }

    public Guid AutomationId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid TemplateId { get; set; }
    public int Version { get; set; }

    public string SnapshotTitle { get; set; }
    public string SnapshotDescription { get; set; }
    public FormModel SnapshotForm { get; set; }

    public int PublishDaysBeforeDueDate { get; set; }
    public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }
    public DateTime? FixedDueDateUTC { get; set; }
    public bool AutoSubmit { get; set; }

    public ICollection<TournamentResponseItem> Tournaments { get; set; }
    public ICollection<AccessResponseItem> AccessList { get; set; }
    public ICollection<DataShareResponseItem> DataShares { get; set; }
}

internal class GetAutomationByIdQueryHandler : IRequestHandler<GetAutomationByIdQuery, IResult<GetAutomationByIdResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMatchdataService _matchdata;
    private readonly IMapper _mapper;

    public GetAutomationByIdQueryHandler(IMatchreportingContext context, IMatchdataService matchdata, IMapper mapper)
    {
        _context = context;
        _matchdata = matchdata;
        _mapper = mapper;
    }

    public async Task<IResult<GetAutomationByIdResponse>> Handle(GetAutomationByIdQuery request, CancellationToken cancellationToken)
    {
        var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
        // The snapshot is loaded before the response is built because the title, description, form
        // and data-share descriptions all come from it.
        var snapshot = await _context.GetSnapshotAsync(automation.TemplateId, automation.Version, cancellationToken);
        // Tournaments are the service's items whose ids appear in the automation's list; ids the
        // service no longer returns are dropped without notice. The snapshot form is mapped to
        // FormModel for the client.
        var response = new GetAutomationByIdResponse
        {
            AutomationId = automation.Id,
            Name = automation.Name,
            Description = automation.Description,
            TemplateId = automation.TemplateId,
            Version = automation.Version,
            SnapshotTitle = snapshot.Title,
            SnapshotDescription = snapshot.Description,
            SnapshotForm = _mapper.Map<FormModel>(snapshot.Form),
            PublishDaysBeforeDueDate = automation.PublishDaysBeforeDueDate,
            SyncDueDateFromMatchWithOffset = automation.SyncDueDateFromMatchWithOffset,
            FixedDueDateUTC = automation.FixedDueDateUTC,
            AutoSubmit = automation.AutoSubmit,
            Tournaments = (await _matchdata.GetTournamentsAsync()).Where(p => automation.TournamentIds.Contains(p.TournamentId)).ToList(),
            AccessList = automation.AccessList.Select(p => new AccessResponseItem { PersonId = p.PersonId, Role = p.Role, Access = p.Access, Description = p.Description }).ToList()
        };
        // Shares are described one at a time with await inside the loop. This keeps the response
        // in the automation's list order and avoids parallel operations on one EF Core context,
        // which EF Core does not support.
        foreach (var share in automation.DataShares)
        {
            var description = await _context.DescribeAsync(share, snapshot.Form);
            response.DataShares.Add(_mapper.Map<DataShareResponseItem>(description));
        }
        return await Result<GetAutomationByIdResponse>.SuccessAsync(response);
    }
}
