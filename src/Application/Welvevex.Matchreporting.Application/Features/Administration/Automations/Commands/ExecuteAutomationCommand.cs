/*
 * Generates draft reports from an automation: one for each match in the automation's tournaments
 * that has no report from this automation yet. The handler loads the automation and its template
 * snapshot, reads the match ids already reported, and filters the match-data service's matches.
 * For each remaining match it adds a Report, copying form content from the snapshot and settings
 * from the automation. A single SaveChangesAsync writes all the new reports. The automation id is
 * returned even when nothing was created, so a second run picks up only newly listed matches.
 */
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;

public class ExecuteAutomationCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid AutomationId { get; set; }

}

public class ExecuteAutomationCommandValidator : AbstractValidator<ExecuteAutomationCommand>
{
    public ExecuteAutomationCommandValidator()
    {
        RuleFor(x => x.AutomationId).NotEmpty();
    }
}

internal class ExecuteAutomationCommandHandler : IRequestHandler<ExecuteAutomationCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMatchdataService _matchdata;

    public ExecuteAutomationCommandHandler(IMatchreportingContext context, IMatchdataService matchdata)
    {
        _context = context;
        _matchdata = matchdata;
    }

    public async Task<IResult<Guid>> Handle(ExecuteAutomationCommand request, CancellationToken cancellationToken)
    {
        var automation = await _context.Automations.FindAsync(new object[] { request.AutomationId }, cancellationToken) ?? throw new NotFoundException("Automation not found.");
        var snapshot = await _context.GetSnapshotAsync(automation.TemplateId, automation.Version, cancellationToken);
        // The match ids already reported for this automation are read from the store before any
        // new report is added, which is what makes repeated runs skip matches handled earlier.
        var done = await _context.Reports.Where(p => p.AutomationId == automation.Id).Select(p => p.MatchId).ToListAsync(cancellationToken);
        var matches = (await _matchdata.GetMatchesAsync()).Where(p => automation.TournamentIds.Contains(p.TournamentId) && !done.Contains(p.MatchId));
        foreach (var match in matches)
        {
            // Each report gets copies of the access entries and data shares rather than the
            // automation's own objects, and each copied share gets a fresh Id. Later edits to one
            // report's lists therefore do not reach the automation or other reports. Status starts
            // at Draft, which SetFormCommand requires before it will change a form.
            _context.Reports.Add(new Report
            {
                Id = Guid.NewGuid(),
                Title = snapshot.Title,
                Description = snapshot.Description,
                Prefix = snapshot.Prefix,
                Form = snapshot.Form,
                TemplateId = snapshot.TemplateId,
                Version = snapshot.Version,
                MatchId = match.MatchId,
                AutomationId = automation.Id,
                Status = ReportStatus.Draft,
                DueDateUTC = FormExtensions.DueDate(automation.FixedDueDateUTC, automation.SyncDueDateFromMatchWithOffset, match),
                PublishDaysBeforeDueDate = automation.PublishDaysBeforeDueDate,
                SyncDueDateFromMatchWithOffset = automation.SyncDueDateFromMatchWithOffset,
                AutoSubmit = automation.AutoSubmit,
                AccessList = automation.AccessList.Select(p => new AccessEntry { PersonId = p.PersonId, Role = p.Role, Access = p.Access, Description = p.Description }).ToList(),
                DataShares = automation.DataShares.Select(p => new DataShare { Id = Guid.NewGuid(), QuestionId = p.QuestionId, SourceTemplateId = p.SourceTemplateId, SourceVersion = p.SourceVersion, SourceQuestionId = p.SourceQuestionId }).ToList()
            });
        }
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(automation.Id);
    }
}
