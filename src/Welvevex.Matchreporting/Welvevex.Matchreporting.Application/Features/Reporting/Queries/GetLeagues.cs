/*
 * Answers a request for all leagues, each with its seasons and the matchdays in them, built from
 * match data rather than from stored reports. The handler loads every match once, then for each
 * league keeps the matches with that league id and groups them by season in ascending key order.
 * Each season lists its distinct matchdays in ascending order, so three matches on matchdays 2, 1
 * and 2 give rounds 1 and 2. A league with no matches gets an empty season list.
 */
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Interfaces.Services;
namespace Welvevex.Matchreporting.Application.Features.Reporting.Queries;

public class GetLeaguesQuery : IRequest<IResult<IEnumerable<LeaguesResponseItem>>>, IQuery
{
}

public class LeaguesResponseItem
{
    public string Id { get; set; } = null!;

    public string Name { get; set; } = null!;

    public IEnumerable<SeasonsResponseItem> Seasons { get; set; } = null!;
    
}

public class SeasonsResponseItem
{
    public string Season { get; set; } = null!;

    public IEnumerable<int> Rounds { get; set; } = null!;
}

internal class GetLeaguesQueryHandler : IRequestHandler<GetLeaguesQuery, IResult<IEnumerable<LeaguesResponseItem>>>
{
    private readonly IMatchdataService _matchdata;

    public GetLeaguesQueryHandler(IMatchdataService matchdata)
    {
        _matchdata = matchdata;
    }

    public async Task<IResult<IEnumerable<LeaguesResponseItem>>> Handle(GetLeaguesQuery request, CancellationToken cancellationToken)
    {
        // Materialized once, so the per-league filter below scans an in-memory list instead of
        // enumerating the source again for every league.
        var matches = (await _matchdata.GetMatchesAsync()).ToList();
        var leagues = (await _matchdata.GetLeaguesAsync()).Select(l => new LeaguesResponseItem
        {
            Id = l.LeagueId,
            Name = l.Name,
            Seasons = matches.Where(p => p.LeagueId == l.LeagueId).GroupBy(p => p.Season).OrderBy(p => p.Key)
                .Select(s => new SeasonsResponseItem { Season = s.Key, Rounds = s.Select(p => p.Matchday).Distinct().OrderBy(p => p).ToList() }).ToList()
        }).ToList();
        return await Result<IEnumerable<LeaguesResponseItem>>.SuccessAsync(leagues);
    }
}
