/*
 * Holds how a report's due date is set, either as an offset from the match date or as a fixed UTC
 * time, plus whether it submits automatically.
 */
using Welvevex.Matchreporting.Core.Contracts;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models;

public class ReportOptionsModel
{
    public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }

    public DateTime? FixedDueDateUTC { get; set; }

    public bool AutoSubmit { get; set; }
}

public class ReportOptionsModelValidator : AbstractValidator<ReportOptionsModel>
{
    public ReportOptionsModelValidator()
    {
        // Each of these two rules runs only when the other option is absent, so giving both passes
        // and giving neither fails both.
        RuleFor(x => x.SyncDueDateFromMatchWithOffset)
            .NotEmpty().When(x=> !x.FixedDueDateUTC.HasValue);

        RuleFor(x => x.FixedDueDateUTC)
            .NotEmpty().When(x => !x.SyncDueDateFromMatchWithOffset.HasValue);

        RuleFor(x => x.AutoSubmit)
            .NotNull();
    }
}
