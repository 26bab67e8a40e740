using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class CloseReportCommand : ICommand<IResult<Guid>> {

        public Guid ReportId { get; set; }
    }
}
