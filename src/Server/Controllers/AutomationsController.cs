/*
 * Exposes administrator-only HTTP endpoints for automations. Each action takes a command or query,
 * hands it to the mediator and wraps whatever the handler returns in a 200 response. State changes
 * go through POST actions whose command is bound from the JSON body, while reads use GET with
 * query-string binding. The controller keeps no state besides the injected mediator and catches no
 * exceptions, so anything a handler throws leaves the action unhandled here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

namespace Welvevex.Matchreporting.Server.Controllers;

[ApiController]
[Route("api/admin/automations")]
[Authorize(Roles = Permissions.Roles.ADMIN)]
public class AutomationsController : ControllerBase
{
    /// <summary>
    /// This is the only dependency, and each action forwards through it, so any behavior beyond
    /// routing and binding lives in the handler for the request that is sent.
    /// </summary>
    private readonly IMediator _mediator;

    public AutomationsController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost("create-automation")]
    public async Task<IActionResult> CreateAutomation(CreateAutomationCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("change-description")]
    public async Task<IActionResult> ChangeDescription(ChangeDescriptionCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("update-automation-options")]
    public async Task<IActionResult> UpdateAutomationOptions(UpdateAutomationOptionsCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("delete-automation")]
    public async Task<IActionResult> DeleteAutomation(DeleteAutomationCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("add-tournament")]
    public async Task<IActionResult> AddTournament(AddTournamentCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("remove-tournament")]
    public async Task<IActionResult> RemoveTournament(RemoveTournamentCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("give-access-to-person")]
    public async Task<IActionResult> GiveAccessToPerson(GiveAccessToPersonCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("give-access-to-role")]
    public async Task<IActionResult> GiveAccessToRole(GiveAccessToRoleCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("revoke-access-from-person")]
    public async Task<IActionResult> RevokeAccessFromPerson(RevokeAccessFromPersonCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("revoke-access-from-role")]
    public async Task<IActionResult> RevokeAccessFromRole(RevokeAccessFromRoleCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("add-data-share")]
    public async Task<IActionResult> AddDataShare(AddDataShareCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("remove-data-share")]
    public async Task<IActionResult> RemoveDataShare(RemoveDataShareCommand command) => Ok(await _mediator.Send(command));

    /// <summary>
    /// Like the other POSTs, the response body is whatever the handler returns for the command;
    /// this action adds no waiting, scheduling or shaping of the result.
    /// </summary>
    [HttpPost("execute-automation")]
    public async Task<IActionResult> ExecuteAutomation(ExecuteAutomationCommand command) => Ok(await _mediator.Send(command));

    /// <summary>
    /// [FromQuery] on a complex type binds each of its properties from a query-string key of the
    /// same name.
    /// </summary>
    [HttpGet("get-automation-by-id")]
    public async Task<IActionResult> GetAutomationById([FromQuery] GetAutomationByIdQuery query) => Ok(await _mediator.Send(query));

    /// <summary>
    /// The four values are passed by position, so their order must match the query's constructor;
    /// for example, ?pageNumber=2&amp;pageSize=10 gives the query 2 and 10 as its first two
    /// arguments.
    /// </summary>
    [HttpGet("get-paged-automation")]
    public async Task<IActionResult> GetPagedAutomation(int pageNumber, int pageSize, string orderBy, string searchString) =>
        Ok(await _mediator.Send(new GetPagedAutomationQuery(pageNumber, pageSize, orderBy, searchString)));

    [HttpGet("get-tournaments-lookup")]
    public async Task<IActionResult> GetTournamentsLookup() => Ok(await _mediator.Send(new GetTournamentsLookupQuery()));
}
