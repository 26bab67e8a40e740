using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class CloseReportCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid ReportId { get; set; }
    }
}
