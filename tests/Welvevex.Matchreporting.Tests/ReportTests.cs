/*
 * Integration tests for the admin report endpoints. They cover creating reports from a form or a
 * template snapshot and reading them by id, match and page. They also cover moving reports through
 * draft, published and closed, resetting and deleting them, and setting the due date, options and
 * form. The remaining tests manage access entries and data shares and count reports per match.
 * Read fetches a report by id, and Db opens a fresh DI scope to work on the database context
 * directly, for setup and checks done outside the API. Tests in the shared api collection use the
 * same database, so these tests look reports up by their own ids or unique keys, and per-match
 * counts are compared as differences.
 */
using System.Text.Json;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;
using Automations = Welvevex.Matchreporting.Application.Features.Administration.Automations;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Forms;
using Welvevex.Matchreporting.Infrastructure;

namespace Welvevex.Matchreporting.Tests;

[Collection("api")]
public class ReportTests
{
    private const string Api = "api/admin/reports";
    /// <summary>
    /// Time of seeded match 203, from which synced due dates are offset, as the snapshot and
    /// set-options checks show.
    /// </summary>
    private static readonly DateTime Kickoff203 = new(2027, 1, 24, 16, 0, 0, DateTimeKind.Utc);
    private readonly ApiFixture _api;

    public ReportTests(ApiFixture api)
    {
        _api = api;
    }

    private static async Task<GetReportByIdResponse> Read(HttpClient admin, Guid id) =>
        (await admin.Get($"{Api}/get-report-by-id?reportId={id}")).Data<GetReportByIdResponse>();

    private async Task Db(Func<IMatchreportingContext, Task> action)
    {
        // The scope gives a context of its own outside any request, and it is disposed when Db
        // returns.
        using var scope = _api.Services.CreateScope();
        await action(scope.ServiceProvider.GetRequiredService<IMatchreportingContext>());
    }

    [Fact]
    public async Task Reports_from_a_form_and_a_snapshot_are_read_by_id_match_and_page()
    {
        var admin = _api.Admin();
        // Unique text used as one report's description and as the snapshot report's title, so the
        // paged search below finds exactly this test's two reports.
        var key = $"rep-{Guid.NewGuid():N}";
        var model = TemplateTests.TableForm();
        // The create endpoint takes the Forms model, so the template model is mapped with the
        // app's AutoMapper configuration.
        var form = _api.Services.GetRequiredService<IMapper>().Map<Form>(model);
        // An anonymous object is sent as the JSON body, with the mapped form and the options.
        var fromForm = (await admin.Post($"{Api}/create-report-from-form", new
        {
            Title = "By hand", Description = key, Prefix = "HND", Form = form, MatchId = 203, Options = new ReportOptionsModel { FixedDueDateUTC = Kickoff203, AutoSubmit = true }
        })).Data<Guid>();
        var manual = (await admin.Post($"{Api}/create-report-from-form", new
        {
            Title = "Not auto", Description = "Manual", Prefix = "HND", Form = form, Options = new ReportOptionsModel { FixedDueDateUTC = Kickoff203, AutoSubmit = false }
        })).Data<Guid>();
        Assert.False((await Read(admin, manual)).AutoSubmit);
        // The template serves as the snapshot source; version 1 is used below.
        var (templateId, _) = await admin.CreateReport(model, null, publish: false);
        var fromSnapshot = (await admin.Post($"{Api}/create-report-from-snapshot", new CreateReportFromSnapshotCommand
        {
            Title = key, Description = "Synced", Prefix = "SYN", TemplateId = templateId, Version = 1, MatchId = 203, SyncDueDateFromMatchWithOffset = TimeSpan.FromDays(2)
        })).Data<Guid>();

        var read = await Read(admin, fromForm);
        // Reports start as Draft, and the due date and AutoSubmit come from the fixed options.
        Assert.Equal(("By hand", "HND", ReportStatus.Draft, 203, Kickoff203, true), (read.Title, read.Prefix, read.Status, read.Match.MatchId, read.DueDateUTC, read.AutoSubmit));
        // The stored form is compared with the original model by serializing both with the same
        // options.
        Assert.Equal(JsonSerializer.Serialize(model, JsonDefaults.Options), JsonSerializer.Serialize(read.Form, JsonDefaults.Options));
        var synced = await Read(admin, fromSnapshot);
        // A sync offset of two days makes the due date the match time plus two days.
        Assert.Equal((203, Kickoff203.AddDays(2), ReportStatus.Draft), (synced.Match.MatchId, synced.DueDateUTC, synced.Status));

        // Other tests also create reports for match 203, so the result only has to contain both
        // ids.
        Assert.Superset(new HashSet<Guid> { fromForm, fromSnapshot }, (await admin.Get($"{Api}/get-reports-by-match-id?matchId=203")).Data<GetReportsByMatchIdResponse>().Reports.Select(p => p.ReportId).ToHashSet());

        var page = (await admin.Get($"{Api}/get-paged-reports?pageNumber=1&pageSize=10&orderBy=Title&searchString={key}")).Data<List<GetPagedReportsResponse>>();
        // The search finds fromForm by its description and fromSnapshot by its title; ordering by
        // Title puts "By hand" before the rep- key.
        Assert.Equal(new[] { fromForm, fromSnapshot }, page.Select(p => p.ReportId));
    }

    [Fact]
    public async Task Status_path_and_reset_clearing_answers_and_files_then_delete()
    {
        var admin = _api.Admin();
        var (_, id) = await admin.CreateReport(TemplateTests.TableForm(), 201, publish: false);
        // The report moves from Draft to Published to Closed, and the status is checked after each
        // step.
        await admin.Post($"{Api}/publish-report", new PublishReportCommand { ReportId = id });
        Assert.Equal(ReportStatus.Published, (await Read(admin, id)).Status);
        await admin.Post($"{Api}/close-report", new CloseReportCommand { ReportId = id });
        Assert.Equal(ReportStatus.Closed, (await Read(admin, id)).Status);

        // Answers and file records are added directly in the database so that reset has something
        // to clear.
        await Db(db =>
        {
            db.Answers.Add(new Answer { Id = Guid.NewGuid(), ReportId = id });
            db.ReportFiles.Add(new ReportFile { Id = Guid.NewGuid(), ReportId = id, Filename = "card.pdf" });
            return db.SaveChangesAsync();
        });
        // Reset takes the closed report back to Draft and removes its answers and file records.
        await admin.Post($"{Api}/reset-report", new ResetReportCommand { ReportId = id });
        Assert.Equal(ReportStatus.Draft, (await Read(admin, id)).Status);
        await Db(async db => Assert.False(await db.Answers.AnyAsync(p => p.ReportId == id) || await db.ReportFiles.AnyAsync(p => p.ReportId == id)));

        await admin.Post($"{Api}/delete-report", new DeleteReportCommand { ReportId = id });
        // After delete, reading the report answers 404.
        await admin.Get($"{Api}/get-report-by-id?reportId={id}", 404);
    }

    [Fact]
    public async Task Due_date_options_and_form_are_set_form_refused_once_published()
    {
        var admin = _api.Admin();
        var (_, id) = await admin.CreateReport(TemplateTests.TableForm(), 203, publish: false);
        var due = new DateTime(2027, 3, 1, 12, 0, 0, DateTimeKind.Utc);
        await admin.Post($"{Api}/set-due-date", new SetDueDateCommand { ReportId = id, DueDateUtc = due });
        Assert.Equal(due, (await Read(admin, id)).DueDateUTC);

        // Setting a sync offset recomputes the due date from match 203's time, replacing the date
        // set above.
        await admin.Post($"{Api}/set-options", new SetOptionsCommand { ReportId = id, Options = new() { SyncDueDateFromMatchWithOffset = TimeSpan.FromHours(3), AutoSubmit = true } });
        var read = await Read(admin, id);
        Assert.Equal((Kickoff203.AddHours(3), TimeSpan.FromHours(3), true), (read.DueDateUTC, read.SyncDueDateFromMatchWithOffset, read.AutoSubmit));

        var form = TemplateTests.TableForm();
        // The changed section title is how the replaced form is recognized on read.
        form.Sections[0].Title = "Replaced";
        await admin.Post($"{Api}/set-form", new SetFormCommand { ReportId = id, Form = form });
        Assert.Equal("Replaced", (await Read(admin, id)).Form.Sections[0].Title);
        await admin.Post($"{Api}/publish-report", new PublishReportCommand { ReportId = id });
        // Once the report is published, replacing its form is refused with 400.
        await admin.Post($"{Api}/set-form", new SetFormCommand { ReportId = id, Form = TemplateTests.TableForm() }, 400);
    }

    [Fact]
    public async Task Access_is_revoked_by_person_or_role_and_policy_and_data_shares_come_and_go()
    {
        var admin = _api.Admin();
        var form = TemplateTests.TableForm();
        form.Sections[0].Questions[0].Text = "Cards shown";
        var (_, id) = await admin.CreateReport(form, 202, publish: false);
        // Person 1001 gets Edit and then View, and HomeClub gets View. Revoking Edit from the
        // person and View from the role leaves only the person's View entry, so each policy is a
        // separate entry.
        await admin.Post($"{Api}/give-access-to-person", new GiveAccessToPersonCommand { ReportId = id, PersonId = 1001, Access = AccessPolicy.Edit });
        await admin.Post($"{Api}/give-access-to-person", new GiveAccessToPersonCommand { ReportId = id, PersonId = 1001, Access = AccessPolicy.View });
        await admin.Post($"{Api}/give-access-to-role", new GiveAccessToRoleCommand { ReportId = id, Role = MatchRole.HomeClub, Access = AccessPolicy.View });
        await admin.Post($"{Api}/revoke-access-from-person", new RevokeAccessFromPersonCommand { ReportId = id, PersonId = 1001, Access = AccessPolicy.Edit });
        await admin.Post($"{Api}/revoke-access-from-role", new RevokeAccessFromRoleCommand { ReportId = id, Role = MatchRole.HomeClub, Access = AccessPolicy.View });
        var entry = Assert.Single((await Read(admin, id)).AccessList);
        Assert.Equal((1001, null, AccessPolicy.View), (entry.PersonId, entry.Role, entry.Access));

        var source = TemplateTests.TableForm();
        // A second template and report act as the share source, and the title yields the snapshot
        // title "Source report v1".
        var (sourceTemplate, _) = await admin.CreateReport(source, null, publish: false, title: "Source report");
        var (target, sourceQuestion) = (form.Sections[0].Questions[0].QuestionId, source.Sections[0].Questions[0].QuestionId);
        static (string, string, string) Texts(DataShareResponseItem p) => (p.QuestionText, p.SourceSnapshotTitle, p.SourceQuestionText);
        var share = new AddDataShareCommand { ReportId = id, QuestionId = target, SourceTemplateId = sourceTemplate, SourceVersion = 1, SourceQuestionId = sourceQuestion };
        // The response names the target question, the source snapshot with its version, and the
        // source question text Cards taken from the template model.
        Assert.Equal(("Cards shown", "Source report v1", "Cards"), Texts((await admin.Post($"{Api}/add-data-share", share)).Data<DataShareResponseItem>()));
        Assert.Equal(("Cards shown", "Source report v1", "Cards"), Texts(Assert.Single((await Read(admin, id)).DataShares)));

        // Removing a share takes the same keys that were used to add it.
        await admin.Post($"{Api}/remove-data-share", new RemoveDataShareCommand { ReportId = id, QuestionId = target, SourceTemplateId = sourceTemplate, SourceVersion = 1, SourceQuestionId = sourceQuestion });
        Assert.Empty((await Read(admin, id)).DataShares);
    }

    [Fact]
    public async Task DeleteInformationExchange_removes_the_share_from_a_report_or_an_automation()
    {
        var admin = _api.Admin();
        var source = TemplateTests.TableForm();
        var (templateId, id) = await admin.CreateReport(source, null, publish: false);
        // QuestionId is not set on this report share.
        await admin.Post($"{Api}/add-data-share", new AddDataShareCommand { ReportId = id, SourceTemplateId = templateId, SourceVersion = 1, SourceQuestionId = source.Sections[0].Questions[0].QuestionId });
        var automationId = (await admin.Post("api/admin/automations/create-automation", new Automations.Commands.CreateAutomationCommand
        {
            Name = "Shares", TemplateId = templateId, Version = 1, PublishDaysBeforeDueDate = 1, SyncDueDateFromMatchWithOffset = TimeSpan.FromDays(1)
        })).Data<Guid>();
        // The same source question is also shared to an automation built on the same template.
        await admin.Post("api/admin/automations/add-data-share", new Automations.Commands.AddDataShareCommand { AutomationId = automationId, SourceTemplateId = templateId, SourceVersion = 1, SourceQuestionId = source.Sections[0].Questions[0].QuestionId });
        async Task<ICollection<Automations.Models.DataShareResponseItem>> AutomationShares() =>
            (await admin.Get($"api/admin/automations/get-automation-by-id?automationId={automationId}")).Data<Automations.Queries.GetAutomationByIdResponse>().DataShares;
        var (reportShare, automationShare) = (Assert.Single((await Read(admin, id)).DataShares).DataShareId, Assert.Single(await AutomationShares()).DataShareId);

        // This templates endpoint deletes a share by id, whether it belongs to a report or to an
        // automation; deleting one that is already gone answers 404.
        const string uri = "api/admin/templates/delete-information-exchange";
        await admin.Post(uri, new DeleteInformationExchangeCommand { InformationExchangeId = reportShare });
        await admin.Post(uri, new DeleteInformationExchangeCommand { InformationExchangeId = automationShare });
        Assert.Empty((await Read(admin, id)).DataShares);
        Assert.Empty(await AutomationShares());
        await admin.Post(uri, new DeleteInformationExchangeCommand { InformationExchangeId = reportShare }, 404);
    }

    [Fact]
    public async Task GetPagedMatches_counts_reports_and_open_reports_in_the_date_range()
    {
        var admin = _api.Admin();
        async Task<List<GetPagedMatchesResponse>> Matches(string search = "") =>
            (await admin.Get($"{Api}/get-paged-matches?pageNumber=1&pageSize=10&fromDate=2027-01-01&toDate=2027-01-31{search}")).Data<List<GetPagedMatchesResponse>>();
        var before = await Matches();
        // Matches 203 and 204 are the ones in the queried date range.
        Assert.Equal(new[] { 203, 204 }, before.Select(p => p.Match.MatchId).Order());

        // Three reports for 204: one draft, one published, and one published and then closed. All
        // three count as reports, but only the draft and the published one count as open, hence +3
        // and +2.
        await admin.CreateReport(TemplateTests.TableForm(), 204, publish: false);
        await admin.CreateReport(TemplateTests.TableForm(), 204);
        var (_, closed) = await admin.CreateReport(TemplateTests.TableForm(), 204);
        await admin.Post($"{Api}/close-report", new CloseReportCommand { ReportId = closed });
        // Counts are compared with the earlier read, because other tests may already have added
        // reports for 204.
        var (was, now) = (before.Single(p => p.Match.MatchId == 204), (await Matches()).Single(p => p.Match.MatchId == 204));
        Assert.Equal((was.ReportsCount + 3, was.OpenReportsCount + 2), (now.ReportsCount, now.OpenReportsCount));
        // Searching a team name narrows the range to match 203.
        Assert.Equal(203, Assert.Single(await Matches("&searchString=northfield")).Match.MatchId);
    }
}
