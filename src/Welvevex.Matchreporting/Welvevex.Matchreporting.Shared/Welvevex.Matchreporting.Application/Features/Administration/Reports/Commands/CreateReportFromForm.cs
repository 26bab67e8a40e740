using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Constants;
using Welvevex.Matchreporting.Forms;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class CreateReportFromFormCommand : ICommand<IResult<Guid>> {

        public string Title { get; set; }

        public string Description { get; set; }

        public string Prefix { get; set; }

        public Form Form { get; set; }

        public int? MatchId { get; private set; }

        public ReportOptionsModel Options { get; private set; }

    }

    public class CreateReportFromFormCommandValidator : AbstractValidator<CreateReportFromFormCommand> {
        public CreateReportFromFormCommandValidator() {
            RuleFor(x => x.Title).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_200);
            RuleFor(x => x.Description).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_1000);
            RuleFor(x => x.Prefix).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_5);
            RuleFor(x => x.Form).NotEmpty();
            RuleFor(x => x.Options).SetValidator(new ReportOptionsModelValidator());
        }
    }
}
