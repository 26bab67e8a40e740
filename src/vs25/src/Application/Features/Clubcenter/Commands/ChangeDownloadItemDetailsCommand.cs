using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using System.Collections.Generic;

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
