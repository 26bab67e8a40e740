using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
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
