/*
 * Returns one match and its personnel from the match data service. The match lookup runs first and
 * throws NotFoundException when it returns null. The personnel request is made only after a match
 * is found, using the same id.
 */
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Services;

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

internal class GetMatchByIdQueryHandler : IRequestHandler<GetMatchByIdQuery, IResult<GetMatchByIdResponse>>
{
    private readonly IMatchdataService _matchdata;

    public GetMatchByIdQueryHandler(IMatchdataService matchdata)
    {
        _matchdata = matchdata;
    }

    public async Task<IResult<GetMatchByIdResponse>> Handle(GetMatchByIdQuery request, CancellationToken cancellationToken)
    {
        var match = await _matchdata.GetMatchAsync(request.MatchId) ?? throw new NotFoundException("Match not found.");
        return await Result<GetMatchByIdResponse>.SuccessAsync(new GetMatchByIdResponse { Match = match, Personnel = await _matchdata.GetPersonnelAsync(request.MatchId) });
    }
}
