/*
 * Creates a draft report from a form supplied in the request rather than from a stored template
 * snapshot. The validator checks the lengths of title, description and prefix, and that a form is
 * given. The handler optionally fetches the linked match and computes the due date from the
 * options and that match. It then adds the report and saves once, returning the new id.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Constants;
using Welvevex.Matchreporting.Forms;
using System;
using System.Text.Json.Serialization;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    public class CreateReportFromFormCommand : ICommand<IResult<Guid>> {

        public string Title { get; set; }

        public string Description { get; set; }

        public string Prefix { get; set; }

        public Form Form { get; set; }

        /// <summary>
        /// MatchId and Options have private setters marked JsonInclude. System.Text.Json can
        /// therefore fill them when it deserializes a request, while other code cannot assign them.
        /// </summary>
        [JsonInclude]
        public int? MatchId { get; private set; }

        [JsonInclude]
        public ReportOptionsModel Options { get; private set; }

    }

    public class CreateReportFromFormCommandValidator : AbstractValidator<CreateReportFromFormCommand> {
        public CreateReportFromFormCommandValidator() {
            RuleFor(x => x.Title).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_200);
            RuleFor(x => x.Description).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_1000);
            RuleFor(x => x.Prefix).NotEmpty().MaximumLength(ValidationRuleConstants.TrimmedStringMaxLength_5);
            RuleFor(x => x.Form).NotEmpty();
            // SetValidator applies the options rules only when Options is not null. A request
            // without options passes, and the handler then falls back to no fixed date, no offset
            // and AutoSubmit false.
            RuleFor(x => x.Options).SetValidator(new ReportOptionsModelValidator());
        }
    }

    internal class CreateReportFromFormCommandHandler : IRequestHandler<CreateReportFromFormCommand, IResult<Guid>> {
        private readonly IMatchreportingContext _context;
        private readonly IMatchdataService _matchdata;

        public CreateReportFromFormCommandHandler(IMatchreportingContext context, IMatchdataService matchdata) {
            _context = context;
            _matchdata = matchdata;
        }

        public async Task<IResult<Guid>> Handle(CreateReportFromFormCommand request, CancellationToken cancellationToken) {
            // ?? binds tighter than ?:, so the NotFoundException applies only in the lookup
            // branch. With MatchId 7 and no match returned, the request fails. With no MatchId, no
            // lookup is made and match stays null.
            var match = request.MatchId.HasValue ? await _matchdata.GetMatchAsync(request.MatchId.Value) ?? throw new NotFoundException("Match not found.") : null;
            var report = new Report {
                Id = Guid.NewGuid(),
                Title = request.Title,
                Description = request.Description,
                Prefix = request.Prefix,
                MatchId = request.MatchId,
                Form = request.Form,
                Status = ReportStatus.Draft,
                DueDateUTC = FormExtensions.DueDate(request.Options?.FixedDueDateUTC, request.Options?.SyncDueDateFromMatchWithOffset, match),
                SyncDueDateFromMatchWithOffset = request.Options?.SyncDueDateFromMatchWithOffset,
                AutoSubmit = request.Options?.AutoSubmit ?? false
            };
            _context.Reports.Add(report);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<Guid>.SuccessAsync(report.Id);
        }
    }
}
