/*
 * Deletes a download item and its stored content. The handler finds the entity by id, throwing
 * NotFoundException if it is absent. It then deletes the storage object at "clubcenter/{id}", the
 * same key the create and file-update handlers write. Finally it removes the row and saves. If the
 * storage delete throws, the row is left in place.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Commands;

public class DeleteDownloadItemCommand : ICommand<IResult>
{
    public Guid DownloadItemId { get; set; }
}
public class DeleteDownloadItemCommandValidator : AbstractValidator<DeleteDownloadItemCommand>
{
    public DeleteDownloadItemCommandValidator()
    {
        RuleFor(x => x.DownloadItemId).NotEmpty();
    }
}

internal class DeleteDownloadItemCommandHandler : IRequestHandler<DeleteDownloadItemCommand, IResult>
{
    private readonly IMatchreportingContext _context;
    private readonly IFileStorageService _fileStorage;

    public DeleteDownloadItemCommandHandler(IMatchreportingContext context, IFileStorageService fileStorage)
    {
        _context = context;
        _fileStorage = fileStorage;
    }

    public async Task<IResult> Handle(DeleteDownloadItemCommand request, CancellationToken cancellationToken)
    {
        var item = await _context.DownloadItems.FindAsync(new object[] { request.DownloadItemId }, cancellationToken) ?? throw new NotFoundException("Download item not found.");
        // No cancellation token is passed here, so cancellation only reaches the database calls.
        await _fileStorage.DeleteAsync($"clubcenter/{item.Id}");
        _context.DownloadItems.Remove(item);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result.SuccessAsync();
    }
}
