/*
 * Returns every tournament the match-data service provides, with no filtering, paging or ordering
 * added here; the query carries no parameters.
 */
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;
using Welvevex.Matchreporting.Application.Interfaces.Services;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class GetTournamentsLookupQuery : IRequest<IResult<IEnumerable<TournamentResponseItem>>>, IQuery
{

}

internal class GetTournamentsLookupQueryHandler : IRequestHandler<GetTournamentsLookupQuery, IResult<IEnumerable<TournamentResponseItem>>>
{
    private readonly IMatchdataService _matchdata;

    public GetTournamentsLookupQueryHandler(IMatchdataService matchdata)
    {
        _matchdata = matchdata;
    }

    public async Task<IResult<IEnumerable<TournamentResponseItem>>> Handle(GetTournamentsLookupQuery request, CancellationToken cancellationToken)
    {
        // The same service list drives the tournament check in AddTournamentCommand and the
        // tournament filter in GetAutomationByIdQuery, so the ids offered here are the ones those
        // handlers accept.
        return await Result<IEnumerable<TournamentResponseItem>>.SuccessAsync(await _matchdata.GetTournamentsAsync());
    }
}
