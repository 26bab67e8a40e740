using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class SetOptionsCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid              ReportId { get; set; }
    public ReportOptionsModel Options  { get; set; }
}
