/*
 * Carries a template's title, description, prefix and form model, and its handler either loads the
 * template named by TemplateId or adds a new one, then copies the request onto it and saves. The
 * form model is converted to the stored Form by AutoMapper. The command can be deep-copied and
 * compared by value over all five properties. The handler throws NotFoundException when an id is
 * given but no template has it, and otherwise returns the template's id in a success result.
 */
using System;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Contracts;
using AutoMapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Forms;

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
        // Form is duplicated through its own DeepCopy, so editing the copy's form leaves the
        // original's untouched; the strings and Guid? are immutable and can be shared.
        Form = other.Form.DeepCopy();
    }
    
    /// <summary>
    /// Null means create a new template; a value means edit the existing template with that id.
    /// </summary>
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
        // Anything that is not this command type becomes null through the as cast, and
        // Equals(null) returns false.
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
        // EqualityComparer.Default returns true for two nulls and false for one null; otherwise it
        // calls the typed Equals.
        return EqualityComparer<CreateOrEditTemplateCommand>.Default.Equals(left, right);
    }

    public static bool operator !=(CreateOrEditTemplateCommand? left, CreateOrEditTemplateCommand? right)
    {
        return !(left == right);
    }
}

internal class CreateOrEditTemplateCommandHandler : IRequestHandler<CreateOrEditTemplateCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMapper _mapper;

    public CreateOrEditTemplateCommandHandler(IMatchreportingContext context, IMapper mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public async Task<IResult<Guid>> Handle(CreateOrEditTemplateCommand request, CancellationToken cancellationToken)
    {
        // An unknown id throws here before any field is written. With no id, a Template with a
        // fresh Guid is added to the context, so SaveChangesAsync inserts it.
        var template = request.TemplateId.HasValue
            ? await _context.Templates.FindAsync(new object[] { request.TemplateId.Value }, cancellationToken) ?? throw new NotFoundException("Template not found.")
            : _context.Templates.Add(new Template { Id = Guid.NewGuid() }).Entity;

        template.Title = request.Title;
        template.Description = request.Description;
        template.Prefix = request.Prefix;
        // The stored form is replaced by a newly mapped one, not merged with the old one.
        template.Form = _mapper.Map<Form>(request.Form);
        await _context.SaveChangesAsync(cancellationToken);
        // This is either the requested id or the Guid generated above for a new template.
        return await Result<Guid>.SuccessAsync(template.Id);
    }
}
