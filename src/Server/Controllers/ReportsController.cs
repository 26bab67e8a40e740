/*
 * Administrator-only endpoints for managing reports. They create reports from a form or a template
 * snapshot, publish, close, reset and delete them, set the due date, form and options, and grant
 * or revoke access and data shares. Each action passes its request through the mediator and
 * returns the result with a 200, and nothing is kept here besides the mediator. Names such as
 * CloseReportCommand, GetPagedReportsQuery and GetPagedMatchesQuery also appear in
 * ReportingController; here they resolve against the Administration.Reports usings, so changing
 * those usings changes which types these actions bind.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries;

namespace Welvevex.Matchreporting.Server.Controllers;

[ApiController]
[Route("api/admin/reports")]
[Authorize(Roles = Permissions.Roles.ADMIN)]
public class ReportsController : ControllerBase
{
    private readonly IMediator _mediator;

    public ReportsController(IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    /// Both create actions take the whole command from the JSON body; the source the report is
    /// built from is decided only by the route and the command type.
    /// </summary>
    [HttpPost("create-report-from-form")]
    public async Task<IActionResult> CreateReportFromForm(CreateReportFromFormCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("create-report-from-snapshot")]
    public async Task<IActionResult> CreateReportFromSnapshot(CreateReportFromSnapshotCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("publish-report")]
    public async Task<IActionResult> PublishReport(PublishReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("close-report")]
    public async Task<IActionResult> CloseReport(CloseReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("reset-report")]
    public async Task<IActionResult> ResetReport(ResetReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("delete-report")]
    public async Task<IActionResult> DeleteReport(DeleteReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("set-due-date")]
    public async Task<IActionResult> SetDueDate(SetDueDateCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("set-form")]
    public async Task<IActionResult> SetForm(SetFormCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("set-options")]
    public async Task<IActionResult> SetOptions(SetOptionsCommand command) => Ok(await _mediator.Send(command));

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

    [HttpGet("get-paged-reports")]
    public async Task<IActionResult> GetPagedReports(int pageNumber, int pageSize, string orderBy, string searchString) =>
        Ok(await _mediator.Send(new GetPagedReportsQuery(pageNumber, pageSize, orderBy, searchString)));

    [HttpGet("get-report-by-id")]
    public async Task<IActionResult> GetReportById([FromQuery] GetReportByIdQuery query) => Ok(await _mediator.Send(query));

    [HttpGet("get-reports-by-match-id")]
    public async Task<IActionResult> GetReportsByMatchId([FromQuery] GetReportsByMatchIdQuery query) => Ok(await _mediator.Send(query));

    /// <summary>
    /// Unlike the reporting version, this paged-matches query takes only a date range and search
    /// text, in constructor order pageNumber, pageSize, orderBy, fromDate, toDate, searchString.
    /// </summary>
    [HttpGet("get-paged-matches")]
    public async Task<IActionResult> GetPagedMatches(int pageNumber, int pageSize, string orderBy, DateTime? fromDate, DateTime? toDate, string searchString) =>
        Ok(await _mediator.Send(new GetPagedMatchesQuery(pageNumber, pageSize, orderBy, fromDate, toDate, searchString)));
}
