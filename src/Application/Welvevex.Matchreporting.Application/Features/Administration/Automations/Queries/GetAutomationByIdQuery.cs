using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class GetAutomationByIdQuery : IRequest<IResult<GetAutomationByIdResponse>>, IQuery
{
    public Guid AutomationId { get; set; }
}

public class GetAutomationByIdResponse
{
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
