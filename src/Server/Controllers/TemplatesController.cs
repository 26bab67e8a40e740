/*
 * Administrator-only endpoints for templates and their snapshots. POST actions create or edit
 * templates, delete them, make snapshots and delete an information exchange, while GET actions
 * page templates, fetch them and list their snapshots. Each action forwards a bound command or a
 * built query to the mediator and returns its result with a 200.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries;

namespace Welvevex.Matchreporting.Server.Controllers;

[ApiController]
[Route("api/admin/templates")]
[Authorize(Roles = Permissions.Roles.ADMIN)]
public class TemplatesController : ControllerBase
{
    private readonly IMediator _mediator;

    public TemplatesController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost("create-or-edit-template")]
    public async Task<IActionResult> CreateOrEditTemplate(CreateOrEditTemplateCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("delete-template")]
    public async Task<IActionResult> DeleteTemplate(DeleteTemplateCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("make-snapshot")]
    public async Task<IActionResult> MakeSnapshot(MakeSnapshotCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("delete-information-exchange")]
    public async Task<IActionResult> DeleteInformationExchange(DeleteInformationExchangeCommand command) => Ok(await _mediator.Send(command));

    /// <summary>
    /// withSnapshotsOnly is nullable, so leaving it out of the query string gives null instead of
    /// false.
    /// </summary>
    [HttpGet("get-paged-templates")]
    public async Task<IActionResult> GetPagedTemplates(int pageNumber, int pageSize, string orderBy, bool? withSnapshotsOnly, string searchString) =>
        Ok(await _mediator.Send(new GetPagedTemplatesQuery(pageNumber, pageSize, orderBy, withSnapshotsOnly, searchString)));

    [HttpGet("get-template-by-id")]
    public async Task<IActionResult> GetTemplateById([FromQuery] GetTemplateByIdQuery query) => Ok(await _mediator.Send(query));

    /// <summary>
    /// templateId binds from the query string as a Guid. A value that cannot be parsed leaves it
    /// empty and adds a model error, which [ApiController] turns into a 400 before the handler
    /// runs.
    /// </summary>
    [HttpGet("get-snapshots-for-template")]
    public async Task<IActionResult> GetSnapshotsForTemplate(Guid templateId, string orderBy, string searchString) =>
        Ok(await _mediator.Send(new GetSnapshotsForTemplateQuery(templateId, orderBy, searchString)));

    [HttpGet("get-template-snapshot-by-id")]
    public async Task<IActionResult> GetTemplateSnapshotById([FromQuery] GetTemplateSnapshotByIdQuery query) => Ok(await _mediator.Send(query));
}
