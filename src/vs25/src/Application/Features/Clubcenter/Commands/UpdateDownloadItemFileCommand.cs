using FluentValidation;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using System;
using System.IO;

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

        RuleFor(x => x.Filename).NotEmpty().Matches("^[^~)('!*<>:;,?\"*|\\/\\s\\.]+\\.[A-z0-9]+$").WithMessage(localizer["Filename must not contain any spaces and have a file extension."]);
        RuleFor(p => p.ContentType).NotEmpty();
        RuleFor(x => x.ContentLength).NotEmpty();
        RuleFor(x => x.OpenContentStream).NotEmpty();
    }
}
