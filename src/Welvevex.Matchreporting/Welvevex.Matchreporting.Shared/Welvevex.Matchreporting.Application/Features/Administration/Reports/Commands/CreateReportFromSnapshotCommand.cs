using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Constants;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class CreateReportFromSnapshotCommand : ICommand<IResult<Guid>> {

        public string Title { get; set; }

        public string Description { get; set; }

        public string Prefix { get; set; }

        public Guid TemplateId { get; set; }

        public int Version { get; set; }

        public int? MatchId { get; set; }

        public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }

        public DateTime? FixedDueDateUTC { get; set; }

        public bool AutoSubmit { get; set; }
    }

    public class CreateReportFromSnapshotCommandValidator : AbstractValidator<CreateReportFromSnapshotCommand> {

        public CreateReportFromSnapshotCommandValidator() {
            RuleFor(x => x.Title).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_200);
            RuleFor(x => x.Description).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_1000);
            RuleFor(x => x.Prefix).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_5);
            RuleFor(x => x.TemplateId).NotEmpty();
            RuleFor(x => x.Version).GreaterThan(0);
            When(p => p.MatchId.HasValue == false,
                () => RuleFor(x => x.SyncDueDateFromMatchWithOffset)
                .Empty());
            When(x => x.FixedDueDateUTC.HasValue == false,
                () => RuleFor(x => x.SyncDueDateFromMatchWithOffset)
                .NotEmpty());
            When(x => x.SyncDueDateFromMatchWithOffset.HasValue == false,
                () => RuleFor(x => x.FixedDueDateUTC)
                .NotEmpty());
            RuleFor(x => x.AutoSubmit);
        }
    }
}
