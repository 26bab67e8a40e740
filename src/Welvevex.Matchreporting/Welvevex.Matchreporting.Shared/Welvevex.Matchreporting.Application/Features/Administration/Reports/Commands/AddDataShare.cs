/*
 * Records a data share on an existing report. The validated command names the target report, an
 * optional question in it, and a source template, version and question. The handler loads the
 * report and builds the share with a fresh id. It then asks the context to describe the share
 * against the report's form, attaches the share and saves once, returning that description.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {
    /// <summary>
    /// QuestionId is nullable and has no validation rule, so a share can be added without naming a
    /// question of the report.
    /// </summary>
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

            // Versions start at 1, so zero or a negative version fails validation.
            RuleFor(x => x.SourceVersion)
                .GreaterThan(0);

            RuleFor(x => x.SourceQuestionId)
                .NotEmpty();
        }
    }

    internal class AddDataShareCommandHandler : IRequestHandler<AddDataShareCommand, IResult<DataShareResponseItem>> {
        private readonly IMatchreportingContext _context;

        public AddDataShareCommandHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<DataShareResponseItem>> Handle(AddDataShareCommand request, CancellationToken cancellationToken) {
            // FindAsync looks the report up by primary key. A missing report ends the request with
            // NotFoundException before any share is built.
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            var share = new DataShare { Id = Guid.NewGuid(), QuestionId = request.QuestionId, SourceTemplateId = request.SourceTemplateId, SourceVersion = request.SourceVersion, SourceQuestionId = request.SourceQuestionId };
            // The description is computed before the share is added and saved, so if DescribeAsync
            // throws, nothing is persisted.
            var response = await _context.DescribeAsync(share, report.Form);
            report.DataShares.Add(share);
            await _context.SaveChangesAsync(cancellationToken);
            return await Result<DataShareResponseItem>.SuccessAsync(response);
        }
    }
}
