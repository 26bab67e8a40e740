/*
 * Splits the download-item endpoints by audience. ClubcenterAdminController is restricted to the
 * admin role and creates, edits, replaces the file of and deletes items, while
 * ClubcenterController lets any authenticated user list them. The two upload actions take
 * multipart form data and pass the handler the file's name, type, length and a way to open its
 * stream, not the bytes themselves.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Commands;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Queries;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Server.Controllers;

[ApiController]
[Route("api/admin/clubcenter")]
[Authorize(Roles = Permissions.Roles.ADMIN)]
public class ClubcenterAdminController : ControllerBase
{
    private readonly IMediator _mediator;

    public ClubcenterAdminController(IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    /// Each field comes from a multipart form key, and accessRoles binds from repeated keys with
    /// that name, so two accessRoles entries give a list of two. OpenContentStream receives the
    /// OpenReadStream method itself, not an open stream, so the handler decides when to open it; it
    /// must do so before the request ends, because the form file belongs to the request.
    /// </summary>
    [HttpPost("create-download-item")]
    public async Task<IActionResult> CreateDownloadItem([FromForm] string title, [FromForm] string description, [FromForm] string category, [FromForm] List<DownloadItemAccessRole> accessRoles, IFormFile file) =>
        Ok(await _mediator.Send(new CreateDownloadItemCommand
        {
            Title = title,
            Description = description,
            Category = category,
            AccessRoles = accessRoles,
            Filename = file.FileName,
            ContentType = file.ContentType,
            ContentLength = file.Length,
            OpenContentStream = file.OpenReadStream
        }));

    [HttpPost("change-download-item-details")]
    public async Task<IActionResult> ChangeDownloadItemDetails(ChangeDownloadItemDetailsCommand command) => Ok(await _mediator.Send(command));

    /// <summary>
    /// Replaces only the stored file of an existing item, which is named by downloadItemId from the
    /// form; OpenContentStream again receives the opener rather than an open stream.
    /// </summary>
    [HttpPost("update-download-item-file")]
    public async Task<IActionResult> UpdateDownloadItemFile([FromForm] Guid downloadItemId, IFormFile file) =>
        Ok(await _mediator.Send(new UpdateDownloadItemFileCommand
        {
            DownloadItemId = downloadItemId,
            Filename = file.FileName,
            ContentType = file.ContentType,
            ContentLength = file.Length,
            OpenContentStream = file.OpenReadStream
        }));

    [HttpPost("delete-download-item")]
    public async Task<IActionResult> DeleteDownloadItem(DeleteDownloadItemCommand command) => Ok(await _mediator.Send(command));
}

/// <summary>
/// Uses plain [Authorize], so any signed-in user reaches it, unlike the admin controller above.
/// </summary>
[ApiController]
[Route("api/clubcenter")]
[Authorize]
public class ClubcenterController : ControllerBase
{
    private readonly IMediator _mediator;

    public ClubcenterController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet("get-download-items")]
    public async Task<IActionResult> GetDownloadItems() => Ok(await _mediator.Send(new GetDownloadItemsQuery()));
}
