/*
 * Grants a person an access policy on a report. The validator requires a report id, a defined
 * AccessPolicy value and a non-zero person id. The handler loads the report and adds an access
 * entry unless the same person already holds the same policy. It returns an item that echoes the
 * request.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {

    public class GiveAccessToPersonCommand : ICommand<IResult<AccessResponseItem>> {

        public Guid ReportId { get; set; }

        public AccessPolicy Access { get; set; }

        public int PersonId { get; set; }

        public string Description { get; set; }
    }

    public class GiveAccessToPersonCommandValidator : AbstractValidator<GiveAccessToPersonCommand> {
        public GiveAccessToPersonCommandValidator() {
            RuleFor(x => x.ReportId)
                .NotEmpty();

            RuleFor(x => x.Access)
                .IsInEnum();

            // For an int, NotEmpty rejects only 0.
            RuleFor(x => x.PersonId)
                .NotEmpty();
        }
    }

    internal class GiveAccessToPersonCommandHandler : IRequestHandler<GiveAccessToPersonCommand, IResult<AccessResponseItem>> {
        private readonly IMatchreportingContext _context;

        public GiveAccessToPersonCommandHandler(IMatchreportingContext context) {
            _context = context;
        }

        public async Task<IResult<AccessResponseItem>> Handle(GiveAccessToPersonCommand request, CancellationToken cancellationToken) {
            var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
            // A duplicate is the same PersonId with the same Access, so one person can hold
            // several policies. Repeating a grant saves nothing and still succeeds.
            if (!report.AccessList.Any(p => p.PersonId == request.PersonId && p.Access == request.Access)) {
                report.AccessList.Add(new AccessEntry { PersonId = request.PersonId, Access = request.Access, Description = request.Description });
                await _context.SaveChangesAsync(cancellationToken);
            }
            // The result is built from the request, so for an existing pair it carries the
            // request's Description rather than the stored one.
            return await Result<AccessResponseItem>.SuccessAsync(new AccessResponseItem { PersonId = request.PersonId, Access = request.Access, Description = request.Description });
        }
    }
}
