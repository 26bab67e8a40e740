/*
 * Creates a draft report whose form and template version come from a stored template snapshot. The
 * validator enforces the due-date rules. The handler loads the snapshot and, when a match id is
 * given, the match. It builds the report with a due date derived from the fixed date, the offset
 * and the match, then adds it and saves once.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Constants;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;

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
            // An offset from the match time needs a match, so with no MatchId the offset must be
            // absent.
            When(p => p.MatchId.HasValue == false,
                () => RuleFor(x => x.SyncDueDateFromMatchWithOffset)
                .Empty());
            // Together with the next rule, this requires at least one of FixedDueDateUTC and
            // SyncDueDateFromMatchWithOffset. Both may be set, and DueDate then receives both. For
            // example, no fixed date and no offset fails here and in the next rule, while MatchId
            // 5 with a two-hour offset and no fixed date passes.
            When(x => x.FixedDueDateUTC.HasValue == false,
                () => RuleFor(x => x.SyncDueDateFromMatchWithOffset)
                .NotEmpty());
            When(x => x.SyncDueDateFromMatchWithOffset.HasValue == false,
                () => RuleFor(x => x.FixedDueDateUTC)
                .NotEmpty());
            RuleFor(x => x.AutoSubmit);
        }
    }

    internal class CreateReportFromSnapshotCommandHandler : IRequestHandler<CreateReportFromSnapshotCommand, IResult<Guid>> {
        private readonly IMatchreportingContext _context;
        private readonly IMatchdataService _matchdata;

        public CreateReportFromSnapshotCommandHandler(IMatchreportingContext context, IMatchdataService matchdata) {
            _context = context;
            _matchdata = matchdata;
        }

        public async Task<IResult<Guid>> Handle(CreateReportFromSnapshotCommand request, CancellationToken cancellationToken) {
            // The snapshot is looked up before the match. TemplateId and Version on the report are
            // taken from the snapshot rather than from the request.
            var snapshot = await _context.GetSnapshotAsync(request.TemplateId, request.Version, cancellationToken);
            // A MatchId that the match service cannot resolve throws NotFoundException, so nothing
            // is saved. Without a MatchId, match is null.
            var match = request.MatchId.HasValue ? await _matchdata.GetMatchAsync(request.MatchId.Value) ?? throw new NotFoundException("Match not found.") : null;
            // Both the computed due date and the offset it came from are stored on the report.
            var report = new Report {
                Id = Guid.NewGuid(),
                Title = request.Title,
                Description = request.Description,
                Prefix = request.Prefix,
                TemplateId = snapshot.TemplateId,
                Version = snapshot.Version,
                MatchId = request.MatchId,
                Form = snapshot.Form,
                Status = ReportStatus.Draft,
                DueDateUTC = FormExtensions.DueDate(request.FixedDueDateUTC, request.SyncDueDateFromMatchWithOffset, match),
                SyncDueDateFromMatchWithOffset = request.SyncDueDateFromMatchWithOffset,
                AutoSubmit = request.AutoSubmit
            };
            _context.Reports.Add(report);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
