using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class AddDataShareCommand : IRequest<IResult<DataShareResponseItem>>, ICommand
{
    public Guid AutomationId { get; set; }

    public Guid? QuestionId { get; set; }

    public Guid SourceTemplateId { get; set; }
    public int SourceVersion { get; set; }
    public Guid SourceQuestionId { get; set; }

}

public class AddDataShareCommandValidator : AbstractValidator<AddDataShareCommand>
{
    public AddDataShareCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
        RuleFor(x => x.SourceTemplateId).NotEmpty();
        RuleFor(x => x.SourceVersion).GreaterThan(0);
        RuleFor(x => x.SourceQuestionId).NotEmpty();
    }
}
