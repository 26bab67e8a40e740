/*
 * Returns the requested match id together with the summary items of its reports, which may be
 * empty.
 */
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {

    public class GetReportsByMatchIdResponse {
        public int MatchId { get; set; }

        public IEnumerable<ReportResponseItem> Reports { get; set; }
    }
}
