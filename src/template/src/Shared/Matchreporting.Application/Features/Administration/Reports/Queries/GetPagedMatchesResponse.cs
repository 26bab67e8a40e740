/*
 * One row of the paged match list: the match, its total number of reports and how many of them are
 * Draft or Published.
 */
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Core.Constants;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries;

public class GetPagedMatchesResponse
{
    public MatchModel Match { get; set; } = null!;
    public int ReportsCount { get; set; }
    public int OpenReportsCount { get; set; }
}
