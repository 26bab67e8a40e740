/*
 * Replaces the file behind an existing download item while keeping its title, category and roles.
 * The validator applies the same file rules as creation and adds a non-empty id check. The handler
 * finds the item, which throws NotFoundException if it is missing. It uploads the new content to
 * the item's existing "clubcenter/{id}" key and then updates the file metadata and timestamp
 * before saving. The returned response reflects the updated entity.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using System.IO;
using AutoMapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Commands;

public class UpdateDownloadItemFileCommand : ICommand<IResult<DownloadItemResponse>>
{
    public Guid DownloadItemId { get; set; }

    public string Filename { get; set; }
    public string ContentType { get; set; }
    public long ContentLength { get; set; }
    public Func<Stream> OpenContentStream { get; set; }
}
public class UpdateDownloadItemFileCommandValidator : AbstractValidator<UpdateDownloadItemFileCommand>
{
    public UpdateDownloadItemFileCommandValidator(IStringLocalizer<UpdateDownloadItemFileCommandValidator> localizer)
    {
        RuleFor(x => x.DownloadItemId).NotEmpty();

        // The same filename rule as creation applies. For example, "rules.docx" passes and "rules
        // v2.docx" fails on the space. The custom message is attached only to the pattern rule.
        RuleFor(x => x.Filename).NotEmpty().Matches("^[^~)('!*<>:;,?\"*|\\/\\s\\.]+\\.[A-z0-9]+$").WithMessage(localizer["Filename must not contain any spaces and have a file extension."]);
        RuleFor(p => p.ContentType).NotEmpty();
        RuleFor(x => x.ContentLength).NotEmpty();
        RuleFor(x => x.OpenContentStream).NotEmpty();
    }
}

internal class UpdateDownloadItemFileCommandHandler : IRequestHandler<UpdateDownloadItemFileCommand, IResult<DownloadItemResponse>>
{
    private readonly IMatchreportingContext _context;
    private readonly IFileStorageService _fileStorage;
    private readonly IMapper _mapper;

    public UpdateDownloadItemFileCommandHandler(IMatchreportingContext context, IFileStorageService fileStorage, IMapper mapper)
    {
        _context = context;
        _fileStorage = fileStorage;
        _mapper = mapper;
    }

    public async Task<IResult<DownloadItemResponse>> Handle(UpdateDownloadItemFileCommand request, CancellationToken cancellationToken)
    {
        var item = await _context.DownloadItems.FindAsync(new object[] { request.DownloadItemId }, cancellationToken) ?? throw new NotFoundException("Download item not found.");
        // The upload runs before any entity field changes. If it throws, the stored metadata still
        // describes the previous upload.
        await using (var stream = request.OpenContentStream())
            await _fileStorage.UploadAsync($"clubcenter/{item.Id}", stream, request.ContentType);
        item.Filename = request.Filename;
        item.ContentType = request.ContentType;
        // Size is the declared ContentLength, and LastUpdated is set in UTC.
        item.Size = request.ContentLength;
        item.LastUpdated = DateTime.UtcNow;
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<DownloadItemResponse>.SuccessAsync(_mapper.Map<DownloadItemResponse>(item));
    }
}
