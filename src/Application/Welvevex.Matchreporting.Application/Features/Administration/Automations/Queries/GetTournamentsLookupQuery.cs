using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class GetTournamentsLookupQuery : IRequest<IResult<IEnumerable<TournamentResponseItem>>>, IQuery
{

}
