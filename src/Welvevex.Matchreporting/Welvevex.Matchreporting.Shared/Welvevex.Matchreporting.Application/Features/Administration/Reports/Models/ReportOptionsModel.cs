/*
 * Holds a report's due-date and auto-submit options. The validator requires at least one of the
 * two due-date settings: each one becomes mandatory only when the other is null. When both are
 * given, neither rule applies, so both may be set together.
 */
using FluentValidation;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Models {

    public class ReportOptionsModel {

        public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }

        public DateTime? FixedDueDateUTC { get; set; }

        public bool AutoSubmit { get; set; }
    }

    public class ReportOptionsModelValidator : AbstractValidator<ReportOptionsModel> {
        public ReportOptionsModelValidator() {
            When(x => x.FixedDueDateUTC.HasValue == false,
                () => RuleFor(x => x.SyncDueDateFromMatchWithOffset)
                .NotEmpty());

            When(x => x.SyncDueDateFromMatchWithOffset.HasValue == false,
                () => RuleFor(x => x.FixedDueDateUTC)
                .NotEmpty());

            RuleFor(x => x.AutoSubmit)
                .NotNull();
        }
    }
}
