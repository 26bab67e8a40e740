using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {
    public class GetReportsByMatchIdQuery : IQuery<IResult<GetReportsByMatchIdResponse>> {
        public int MatchId { get; set; }
    }
}
