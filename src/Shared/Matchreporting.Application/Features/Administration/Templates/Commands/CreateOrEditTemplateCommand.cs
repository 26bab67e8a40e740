using System;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class CreateOrEditTemplateCommand : IRequest<IResult<Guid>>, ICommand, IDeepCopy<CreateOrEditTemplateCommand>, IEquatable<CreateOrEditTemplateCommand>
{
    public CreateOrEditTemplateCommand()
    {
    }

    private CreateOrEditTemplateCommand(CreateOrEditTemplateCommand other)
    {
        TemplateId = other.TemplateId;
        Title = other.Title;
        Description = other.Description;
        Prefix = other.Prefix;
        Form = other.Form.DeepCopy();
    }
    
    public Guid? TemplateId { get; set; }
    public string Title { get; set; } = null!;
    public string? Description { get; set; }
    public string? Prefix { get; set; }
    
    public FormModel Form { get; set; } = null!;
    
    public CreateOrEditTemplateCommand DeepCopy()
    {
        return new(this);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as CreateOrEditTemplateCommand);
    }

    public bool Equals(CreateOrEditTemplateCommand? other)
    {
        return other != null && TemplateId == other.TemplateId && Title == other.Title && Description == other.Description && Prefix == other.Prefix &&
               Form == other.Form;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(TemplateId, Title, Description, Prefix, Form);
    }

    public static bool operator ==(CreateOrEditTemplateCommand? left, CreateOrEditTemplateCommand? right)
    {
        return EqualityComparer<CreateOrEditTemplateCommand>.Default.Equals(left, right);
    }

    public static bool operator !=(CreateOrEditTemplateCommand? left, CreateOrEditTemplateCommand? right)
    {
        return !(left == right);
    }
}
