using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class SetFormCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid      ReportId { get; set; }
    public FormModel Form     { get; set; }
}
