using Welvevex.Matchreporting.Application.Interfaces;
using System;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class DeleteReportCommand : ICommand<IResult<Guid>> {
        public Guid ReportId { get; set; }
    }
}
