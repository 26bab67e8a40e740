using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class SetDueDateCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid      ReportId   { get; set; }
    public DateTime? DueDateUtc { get; set; }
}
