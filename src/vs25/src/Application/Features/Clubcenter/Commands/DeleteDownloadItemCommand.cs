using FluentValidation;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;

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
