using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Infrastructure;

namespace Welvevex.Matchreporting.Tests;

[Collection("api")]
public class AutomationTests
{
    private const string Api = "api/admin/automations";
    private readonly ApiFixture _api;
    private readonly HttpClient _admin;

    public AutomationTests(ApiFixture api)
    {
        _api = api;
        _admin = api.Admin();
    }

    private async Task<(Guid TemplateId, int Version, Guid QuestionId)> Snapshot(string title)
    {
        var form = TemplateTests.TableForm();
        var id = (await _admin.Post("api/admin/templates/create-or-edit-template", new CreateOrEditTemplateCommand { Title = title, Description = "Cards", Prefix = "AU", Form = form })).Data<Guid>();
        var snapshot = (await _admin.Post("api/admin/templates/make-snapshot", new MakeSnapshotCommand { TemplateId = id, Title = $"{title} v1", Description = "First", Prefix = "AU" })).Data<MakeSnapshotResponse>();
        return (id, snapshot.Version, form.Sections[0].Questions[0].QuestionId);
    }

    private async Task<Guid> Automation(string name, (Guid TemplateId, int Version, Guid QuestionId) snapshot, string tournamentId, TimeSpan? offset, DateTime? fixedDue, int publishDays, bool autoSubmit)
    {
        var id = (await _admin.Post($"{Api}/create-automation", new CreateAutomationCommand
        {
            Name = name, TemplateId = snapshot.TemplateId, Version = snapshot.Version, SyncDueDateFromMatchWithOffset = offset,
            FixedDueDateUTC = fixedDue, PublishDaysBeforeDueDate = publishDays, AutoSubmit = autoSubmit
        })).Data<Guid>();
        await _admin.Post($"{Api}/add-tournament", new AddTournamentCommand { AutomationId = id, TournamentId = tournamentId });
        return id;
    }

    private async Task<GetAutomationByIdResponse> Read(Guid id) => (await _admin.Get($"{Api}/get-automation-by-id?automationId={id}")).Data<GetAutomationByIdResponse>();

    /// <summary>
    /// Each call gets a new scope and context, and it saves whatever the work changed.
    /// </summary>
    private T Db<T>(Func<IMatchreportingContext, T> work)
    {
        using var scope = _api.Services.CreateScope();
        var context = scope.ServiceProvider.GetRequiredService<IMatchreportingContext>();
        var result = work(context);
        context.SaveChangesAsync().Wait();
        return result;
    }

    /// <summary>
    /// The reports are ordered by MatchId, so index 0 is the lowest match.
    /// </summary>
    private List<Report> Reports(Guid automationId) =>
        Db(c => c.Reports.AsNoTracking().Where(p => p.AutomationId == automationId).OrderBy(p => p.MatchId).ToList());

    [Fact]
    public async Task Automations_are_created_changed_read_listed_and_deleted()
    {
        var snapshot = await Snapshot("Automation managed");
        var id = await Automation("Managed cup job", snapshot, "WFL-2026", TimeSpan.FromDays(1), null, 3, false);

        await _admin.Post($"{Api}/change-description", new ChangeDescriptionCommand { AutomationId = id, Name = "Managed league job", Description = "Every match" });
        var due = new DateTime(2027, 6, 1, 12, 0, 0, DateTimeKind.Utc);
        await _admin.Post($"{Api}/update-automation-options", new UpdateAutomationOptionsCommand
        {
            AutomationId = id, TemplateId = snapshot.TemplateId, Version = snapshot.Version, PublishDaysBeforeDueDate = 5, FixedDueDateUTC = due, AutoSubmit = true
        });
        await _admin.Post($"{Api}/update-automation-options", new UpdateAutomationOptionsCommand { AutomationId = id, TemplateId = snapshot.TemplateId, Version = 5, PublishDaysBeforeDueDate = 9, FixedDueDateUTC = due }, 404);
        var cup = (await _admin.Post($"{Api}/add-tournament", new AddTournamentCommand { AutomationId = id, TournamentId = "WCUP-2026" })).Data<TournamentResponseItem>();
        Assert.Equal("Welvevex Cup 2026", cup.Name);
        await _admin.Post($"{Api}/remove-tournament", new RemoveTournamentCommand { AutomationId = id, TournamentId = "WFL-2026" });

        // The same person with the same access twice keeps one entry and its first description,
        // "Referee". A different access adds a second entry.
        await _admin.Post($"{Api}/give-access-to-person", new GiveAccessToPersonCommand { AutomationId = id, PersonId = 1001, Access = AccessPolicy.Edit, Description = "Referee" });
        await _admin.Post($"{Api}/give-access-to-person", new GiveAccessToPersonCommand { AutomationId = id, PersonId = 1001, Access = AccessPolicy.Edit, Description = "Twice" });
        await _admin.Post($"{Api}/give-access-to-person", new GiveAccessToPersonCommand { AutomationId = id, PersonId = 1001, Access = AccessPolicy.Review });
        await _admin.Post($"{Api}/give-access-to-role", new GiveAccessToRoleCommand { AutomationId = id, Role = MatchRole.MatchObserver, Access = AccessPolicy.Review });
        await _admin.Post($"{Api}/give-access-to-role", new GiveAccessToRoleCommand { AutomationId = id, Role = MatchRole.HomeClub, Access = AccessPolicy.View });
        var share = new AddDataShareCommand { AutomationId = id, QuestionId = snapshot.QuestionId, SourceTemplateId = snapshot.TemplateId, SourceVersion = snapshot.Version, SourceQuestionId = snapshot.QuestionId };
        var added = (await _admin.Post($"{Api}/add-data-share", share)).Data<DataShareResponseItem>();
        Assert.Equal(("Cards", "Automation managed v1", "Cards"), (added.QuestionText, added.SourceSnapshotTitle, added.SourceQuestionText));

        var read = await Read(id);
        Assert.Equal(("Managed league job", "Every match", 5, due, true), (read.Name, read.Description, read.PublishDaysBeforeDueDate, read.FixedDueDateUTC, read.AutoSubmit));
        Assert.Equal(("Automation managed v1", "First", "Cards"), (read.SnapshotTitle, read.SnapshotDescription, read.SnapshotForm.Sections[0].Questions[0].Text));
        Assert.Equal(new[] { "WCUP-2026" }, read.Tournaments.Select(p => p.TournamentId));
        // A null PersonId falls back to the role. An empty description leaves the trailing space.
        Assert.Equal(new[] { "1001 Edit Referee", "1001 Review ", "MatchObserver Review ", "HomeClub View " }, read.AccessList.Select(p => $"{(object)p.PersonId ?? p.Role} {p.Access} {p.Description}"));
        Assert.Equal("Automation managed v1", Assert.Single(read.DataShares).SourceSnapshotTitle);

        // The lower-case search finds the renamed automation.
        var page = (await _admin.Get($"{Api}/get-paged-automation?pageNumber=1&pageSize=10&searchString=managed league")).Data<List<AutomationResponseItem>>();
        Assert.Equal(id, Assert.Single(page).AutomationId);

        // Revoking Edit from 1001 leaves that person's Review entry.
        await _admin.Post($"{Api}/revoke-access-from-person", new RevokeAccessFromPersonCommand { AutomationId = id, PersonId = 1001, Access = AccessPolicy.Edit });
        await _admin.Post($"{Api}/revoke-access-from-role", new RevokeAccessFromRoleCommand { AutomationId = id, Role = MatchRole.MatchObserver, Access = AccessPolicy.Review });
        await _admin.Post($"{Api}/remove-data-share", new RemoveDataShareCommand { AutomationId = id, QuestionId = snapshot.QuestionId, SourceTemplateId = snapshot.TemplateId, SourceVersion = snapshot.Version, SourceQuestionId = snapshot.QuestionId });
        read = await Read(id);
        Assert.Equal(new[] { "1001 Review", "HomeClub View" }, read.AccessList.Select(p => $"{(object)p.PersonId ?? p.Role} {p.Access}"));
        Assert.Empty(read.DataShares);

        await _admin.Post($"{Api}/delete-automation", new DeleteAutomationCommand { AutomationId = id });
        await _admin.Get($"{Api}/get-automation-by-id?automationId={id}", 404);
    }

    [Fact]
    public async Task Execution_makes_one_draft_per_match_and_the_scheduler_publishes_and_submits()
    {
        var snapshot = await Snapshot("Automation executed");
        var synced = await Automation("Synced job", snapshot, "WFL-2025", TimeSpan.FromHours(2), null, 0, true);
        await _admin.Post($"{Api}/give-access-to-role", new GiveAccessToRoleCommand { AutomationId = synced, Role = MatchRole.Referee, Access = AccessPolicy.Edit });
        await _admin.Post($"{Api}/add-data-share", new AddDataShareCommand { AutomationId = synced, SourceTemplateId = snapshot.TemplateId, SourceVersion = snapshot.Version, SourceQuestionId = snapshot.QuestionId });
        Assert.Equal(synced, (await _admin.Post($"{Api}/execute-automation", new ExecuteAutomationCommand { AutomationId = synced })).Data<Guid>());
        // A second execution adds no reports; the assertion still expects one report per match.
        await _admin.Post($"{Api}/execute-automation", new ExecuteAutomationCommand { AutomationId = synced });

        var reports = Reports(synced);
        Assert.Equal(new int?[] { 101, 102, 103 }, reports.Select(p => p.MatchId));
        var first = reports[0];
        // The report's title comes from the snapshot and its prefix from the template. Execution
        // creates it as a draft.
        Assert.Equal(("Automation executed v1", "AU", snapshot.TemplateId, (int?)1, ReportStatus.Draft), (first.Title, first.Prefix, first.TemplateId, first.Version, first.Status));
        Assert.Equal(new DateTime(2025, 8, 10, 18, 0, 0), first.DueDateUTC);
        Assert.Equal((MatchRole?)MatchRole.Referee, Assert.Single(first.AccessList).Role);
        Assert.Equal(snapshot.QuestionId, Assert.Single(first.DataShares).SourceQuestionId);

        var due = DateTime.UtcNow.AddDays(10);
        // The due date is ten days away and publishing starts thirty days before it. The scheduler
        // should therefore publish this report but not submit it.
        var fixedJob = await Automation("Fixed job", snapshot, "WCUP-2026", null, due, 30, true);
        await _admin.Post($"{Api}/execute-automation", new ExecuteAutomationCommand { AutomationId = fixedJob });
        // The due date is compared within a millisecond, not exactly.
        Assert.Equal(due, Assert.Single(Reports(fixedJob)).DueDateUTC.Value, TimeSpan.FromMilliseconds(1));

        var manual = new Report { Id = Guid.NewGuid(), Title = "Manual", Status = ReportStatus.Draft, DueDateUTC = new DateTime(2025, 1, 1), AutoSubmit = true };
        Db(c =>
        {
            c.Reports.Add(manual);
            // The assignment's value is returned only so that the lambda fits
            // Func<IMatchreportingContext, T>. The 2030 date checks that the scheduler puts the
            // synced due date back.
            return c.Reports.Find(first.Id).DueDateUTC = new DateTime(2030, 1, 1);
        });
        await _api.Services.GetRequiredService<ReportScheduler>().RunOnceAsync(CancellationToken.None);
        reports = Reports(synced);
        Assert.Equal(new DateTime(2025, 8, 10, 18, 0, 0), reports[0].DueDateUTC);
        // With zero publish days, a past due date and AutoSubmit, one pass takes each synced draft
        // all the way to Submitted.
        Assert.All(reports, p => Assert.Equal(ReportStatus.Submitted, p.Status));
        Assert.Equal(ReportStatus.Published, Reports(fixedJob)[0].Status);
        Assert.Equal(ReportStatus.Draft, Db(c => c.Reports.Find(manual.Id).Status));
    }

    [Fact]
    public async Task Unknown_tournament_and_snapshot_fail_with_their_messages()
    {
        var snapshot = await Snapshot("Automation unknowns");
        var id = await Automation("Unknowns job", snapshot, "WFL-2026", TimeSpan.FromHours(1), null, 0, false);
        // The error text is read from the first entry of "messages".
        var body = await _admin.Post($"{Api}/add-tournament", new AddTournamentCommand { AutomationId = id, TournamentId = "NOPE-2026" }, 404);
        Assert.Equal("Tournament not found.", body.GetProperty("messages")[0].GetString());

        body = await _admin.Post($"{Api}/create-automation", new CreateAutomationCommand { Name = "No snapshot", TemplateId = snapshot.TemplateId, Version = 9, SyncDueDateFromMatchWithOffset = TimeSpan.FromHours(1) }, 404);
        Assert.Equal("Snapshot not found.", body.GetProperty("messages")[0].GetString());
    }
}
