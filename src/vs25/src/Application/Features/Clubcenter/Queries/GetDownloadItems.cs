using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Queries;

public class GetDownloadItemsQuery : IQuery<IResult<IEnumerable<GetDownloadItemCollectionResponse>>>
{
}

public class GetDownloadItemCollectionResponse
{
    public string Category { get; set; }
    public IList<DownloadItemResponse> Items { get; set; }
}
