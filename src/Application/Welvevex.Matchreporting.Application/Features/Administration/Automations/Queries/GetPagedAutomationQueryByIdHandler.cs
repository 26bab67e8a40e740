/*
 * Lists automations as id, name and description, optionally filtered by search text, and hands the
 * query to ToPaginatedResult for paging and ordering.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class AutomationResponseItem
{
    public Guid AutomationId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}

internal class GetPagedAutomationQueryHandler : IRequestHandler<GetPagedAutomationQuery, PaginatedResult<AutomationResponseItem>>
{
    private readonly IMatchreportingContext _context;

    public GetPagedAutomationQueryHandler(IMatchreportingContext context)
    {
        _context = context;
    }

    public Task<PaginatedResult<AutomationResponseItem>> Handle(GetPagedAutomationQuery request, CancellationToken cancellationToken)
    {
        // Search is case-insensitive because both sides are lowered. A null or empty search
        // matches every automation; otherwise, text found in either the name or the description is
        // enough.
        var search = request.SearchString?.ToLower();
        var query = _context.Automations
            .Where(p => string.IsNullOrEmpty(search) || p.Name.ToLower().Contains(search) || p.Description.ToLower().Contains(search))
            .Select(p => new AutomationResponseItem { AutomationId = p.Id, Name = p.Name, Description = p.Description });
        // The handler is not async: the paged result is computed synchronously and wrapped in a
        // completed task.
        return Task.FromResult(query.ToPaginatedResult(request.PageNumber, request.PageSize, request.OrderBy));
    }
}
