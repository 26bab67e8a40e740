/*
 * Renames, re-describes, re-categorises or re-permissions an existing download item without
 * touching its stored file. The validator requires a non-Guid.Empty id, a title, a category and at
 * least one access role, while Description may be null or empty. The handler loads the item by
 * key, overwrites those four fields, saves, and maps the tracked entity into the response.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using System.Collections.Generic;
using AutoMapper;
using System.Linq;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Commands;

public class ChangeDownloadItemDetailsCommand : ICommand<IResult<DownloadItemResponse>>
{
    public Guid DownloadItemId { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Category { get; set; }
    public IEnumerable<DownloadItemAccessRole> AccessRoles { get; set; }
}
public class ChangeDownloadItemDetailsCommandValidator : AbstractValidator<ChangeDownloadItemDetailsCommand>
{
    public ChangeDownloadItemDetailsCommandValidator()
    {
        RuleFor(x => x.DownloadItemId).NotEmpty();
        RuleFor(x => x.Title).NotEmpty();
        RuleFor(x => x.Category).NotEmpty();
        RuleFor(x => x.AccessRoles).NotEmpty();
    }
}

internal class ChangeDownloadItemDetailsCommandHandler : IRequestHandler<ChangeDownloadItemDetailsCommand, IResult<DownloadItemResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMapper _mapper;

    public ChangeDownloadItemDetailsCommandHandler(IMatchreportingContext context, IMapper mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public async Task<IResult<DownloadItemResponse>> Handle(ChangeDownloadItemDetailsCommand request, CancellationToken cancellationToken)
    {
        // A missing id ends the request with NotFoundException before any field is changed, so
        // nothing is saved.
        var item = await _context.DownloadItems.FindAsync(new object[] { request.DownloadItemId }, cancellationToken) ?? throw new NotFoundException("Download item not found.");
        item.Title = request.Title;
        item.Description = request.Description;
        item.Category = request.Category;
        // The role set is replaced, not merged. ToList stores a new list on the entity rather than
        // the caller's enumerable.
        item.AccessRoles = request.AccessRoles.ToList();
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<DownloadItemResponse>.SuccessAsync(_mapper.Map<DownloadItemResponse>(item));
    }
}
