using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class AddDataShareCommand : ICommand<IResult<DataShareResponseItem>> {

        public Guid ReportId { get; set; }

        public Guid? QuestionId { get; set; }

        public Guid SourceTemplateId { get; set; }

        public int SourceVersion { get; set; }

        public Guid SourceQuestionId { get; set; }
    }

    public class AddDataShareCommandValidator : AbstractValidator<AddDataShareCommand> {
        public AddDataShareCommandValidator() {
            RuleFor(x => x.ReportId)
                .NotEmpty();

            RuleFor(x => x.SourceTemplateId)
                .NotEmpty();

            RuleFor(x => x.SourceVersion)
                .GreaterThan(0);

            RuleFor(x => x.SourceQuestionId)
                .NotEmpty();
        }
    }
}
