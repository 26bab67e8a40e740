/*
 * Read-only match data endpoints for any authenticated user; each builds or binds a query and
 * returns the mediator's result with a 200.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Welvevex.Matchreporting.Application.Features.Matchdata.Queries;

namespace Welvevex.Matchreporting.Server.Controllers;

[ApiController]
[Route("api/matchdata")]
[Authorize]
public class MatchdataController : ControllerBase
{
    private readonly IMediator _mediator;

    public MatchdataController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet("get-match-by-id")]
    public async Task<IActionResult> GetMatchById([FromQuery] GetMatchByIdQuery query) => Ok(await _mediator.Send(query));

    /// <summary>
    /// GetPagedMatchesQuery here resolves through this file's Matchdata usings, and its six
    /// arguments are passed by position, so tournamentId goes last, after searchString.
    /// </summary>
    [HttpGet("get-paged-matches")]
    public async Task<IActionResult> GetPagedMatches(int pageNumber, int pageSize, string orderBy, string leagueId, string searchString, string tournamentId) =>
        Ok(await _mediator.Send(new GetPagedMatchesQuery(pageNumber, pageSize, orderBy, leagueId, searchString, tournamentId)));

    [HttpGet("get-paged-tournaments")]
    public async Task<IActionResult> GetPagedTournaments(int pageNumber, int pageSize, string orderBy, string leagueId, string searchString) =>
        Ok(await _mediator.Send(new GetPagedTournamentsQuery(pageNumber, pageSize, orderBy, leagueId, searchString)));
}
