using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Matchdata.Queries;

public class GetMatchByIdQuery : IQuery<IResult<GetMatchByIdResponse>>
{
    public int MatchId { get; set; }
}

public class GetMatchByIdResponse
{
    public MatchModel Match { get; set; }
    public IEnumerable<PersonnelModel> Personnel { get; set; }
}
