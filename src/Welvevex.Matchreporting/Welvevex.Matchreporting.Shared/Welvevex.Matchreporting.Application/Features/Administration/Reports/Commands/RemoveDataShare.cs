using FluentValidation;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class RemoveDataShareCommand : ICommand<IResult> {
        public Guid ReportId { get; set; }

        public Guid? QuestionId { get; set; }

        public Guid SourceTemplateId { get; set; }

        public int SourceVersion { get; set; }

        public Guid SourceQuestionId { get; set; }

    }

    public class RemoveInformationExchangeItemCommandValidator : AbstractValidator<RemoveDataShareCommand> {

        public RemoveInformationExchangeItemCommandValidator() {
            RuleFor(x => x.SourceTemplateId)
                .NotEmpty();

            RuleFor(x => x.SourceVersion)
                .GreaterThan(0);

            RuleFor(x => x.SourceQuestionId)
                .NotEmpty();
        }
    }
}
