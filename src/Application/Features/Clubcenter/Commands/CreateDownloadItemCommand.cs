/*
 * Creates a download item from metadata and an uploaded file. The validator checks both the
 * metadata and the file fields. The handler builds the entity with a new id, uploads the content
 * to file storage under "clubcenter/{id}", and only then adds the row and saves. If the upload
 * throws, no row is inserted. The saved entity is mapped into the response.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using AutoMapper;
using System.Linq;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Commands;

public class CreateDownloadItemCommand : ICommand<IResult<DownloadItemResponse>>
{
    public string Title { get; set; }
    public string Description { get; set; }
    public string Category { get; set; }
    /// <summary>
    /// Defaults to an empty list so the property is not null unless a caller sets it so. The
    /// validator still rejects an empty list.
    /// </summary>
    public IEnumerable<DownloadItemAccessRole> AccessRoles { get; set; } = new List<DownloadItemAccessRole>();

    public string Filename { get; set; }
    public string ContentType { get; set; }
    public long ContentLength { get; set; }
    public Func<Stream> OpenContentStream { get; set; }
}
public class CreateDownloadItemCommandValidator : AbstractValidator<CreateDownloadItemCommand>
{
    public CreateDownloadItemCommandValidator(IStringLocalizer<CreateDownloadItemCommandValidator> localizer)
    {
        RuleFor(x => x.Title).NotEmpty();
        RuleFor(x => x.Category).NotEmpty();
        RuleFor(x => x.AccessRoles).NotEmpty();

        // The name before the single dot may not contain whitespace, slashes, dots or the listed
        // punctuation, and the extension is matched by the A-z and 0-9 ranges. For example,
        // "report.pdf" passes, while "my report.pdf" and "archive.tar.gz" fail. WithMessage
        // attaches only to the Matches rule, so an empty name gets the default NotEmpty message.
        RuleFor(x => x.Filename).NotEmpty().Matches("^[^~)('!*<>:;,?\"*|\\/\\s\\.]+\\.[A-z0-9]+$").WithMessage(localizer["Filename must not contain any spaces and have a file extension."]);
        RuleFor(p => p.ContentType).NotEmpty();
        // NotEmpty on a long rejects only 0, the default value.
        RuleFor(x => x.ContentLength).NotEmpty();
        // Rejects a null stream factory.
        RuleFor(x => x.OpenContentStream).NotEmpty();
    }
}

internal class CreateDownloadItemCommandHandler : IRequestHandler<CreateDownloadItemCommand, IResult<DownloadItemResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly IFileStorageService _fileStorage;
    private readonly IMapper _mapper;

    public CreateDownloadItemCommandHandler(IMatchreportingContext context, IFileStorageService fileStorage, IMapper mapper)
    {
        _context = context;
        _fileStorage = fileStorage;
        _mapper = mapper;
    }

    public async Task<IResult<DownloadItemResponse>> Handle(CreateDownloadItemCommand request, CancellationToken cancellationToken)
    {
        // The id is generated here, not by the database, because the storage key must exist before
        // the row is saved. Size records the declared ContentLength, not a measured byte count.
        var item = new DownloadItem
        {
            Id = Guid.NewGuid(),
            Title = request.Title,
            Description = request.Description,
            Category = request.Category,
            AccessRoles = request.AccessRoles.ToList(),
            Filename = request.Filename,
            ContentType = request.ContentType,
            Size = request.ContentLength,
            LastUpdated = DateTime.UtcNow
        };
        // The factory is invoked only here, and await using disposes the stream once the upload
        // finishes or throws.
        await using (var stream = request.OpenContentStream())
            await _fileStorage.UploadAsync($"clubcenter/{item.Id}", stream, request.ContentType);
        _context.DownloadItems.Add(item);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<DownloadItemResponse>.SuccessAsync(_mapper.Map<DownloadItemResponse>(item));
    }
}
