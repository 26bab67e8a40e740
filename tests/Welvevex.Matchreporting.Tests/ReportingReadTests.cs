/*
 * Integration tests that read reports through the reporting API as different users. Each test
 * creates its own reports through the admin client and grants access per match role or per person
 * through the admin endpoints. It then reads the reports back and checks the permission flags,
 * lists, paging, leagues, data shares and validation state. One test writes data shares and an
 * answer straight into the database context inside a DI scope before reading. All tests use the
 * same match-based API fixture, so lookups are narrowed to the report ids each test created.
 */
using Microsoft.Extensions.DependencyInjection;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Tests;

/// <summary>
/// The "api" collection makes xUnit share one ApiFixture across the classes in it and keeps those
/// classes from running in parallel.
/// </summary>
[Collection("api")]
public class ReportingReadTests
{
    /// <summary>
    /// Base route of the reporting endpoints; each request appends an action name and a query
    /// string.
    /// </summary>
    private const string Api = "api/reporting";
    private readonly ApiFixture _api;
    /// <summary>
    /// xUnit builds a new instance for each test, so this admin client is created once per test.
    /// </summary>
    private readonly HttpClient _admin;

    public ReportingReadTests(ApiFixture api)
    {
        _api = api;
        _admin = api.Admin();
    }

    /// <summary>Two questions, each a text field that must not be empty.</summary>
    private static FormModel TextForm()
    {
        // The rule marks this question's only field invalid with "Required" unless NonEmpty holds
        // for that same field id.
        QuestionModel Question(string text)
        {
            var field = new TextFieldModel { Label = text };
            return new QuestionModel
            {
                Text = text, FieldSet = new SimpleFieldSetModel(), Fields = { field },
                ValidationRules = { new ValidationRuleModel { InvalidFields = { field.FieldId }, ErrorMessage = "Required", ValidWhen = new NonEmptyModel { FieldId = field.FieldId } } }
            };
        }
        // Question order matters: later tests read Questions[0] as Weather and Questions[1] as
        // Crowd.
        return new FormModel { Sections = { new SectionModel { Title = "Facts", Questions = { Question("Weather"), Question("Crowd") } } } };
    }

    /// <summary>
    /// Reports are published by default and get a fresh TextForm unless a form is passed; the
    /// caller gets back both the template id and the report id.
    /// </summary>
    private async Task<(Guid TemplateId, Guid ReportId)> Report(int matchId, string title, bool publish = true, FormModel form = null) =>
        await _admin.CreateReport(form ?? TextForm(), matchId, publish, title);

    /// <summary>
    /// A role, when given, picks the role route; otherwise the person route is used, so a caller
    /// must pass either role or personId.
    /// </summary>
    private async Task Grant(Guid reportId, AccessPolicy access, MatchRole? role = null, int? personId = null) =>
        await _admin.Post($"api/admin/reports/give-access-to-{(role.HasValue ? "role" : "person")}",
            role.HasValue ? new GiveAccessToRoleCommand { ReportId = reportId, Role = role.Value, Access = access } : new GiveAccessToPersonCommand { ReportId = reportId, PersonId = personId.Value, Access = access });

    [Fact]
    public async Task Each_user_sees_the_reports_and_permissions_their_entries_give()
    {
        // All three reports are on match 203: byRole gives Edit to the referee and View to the
        // home club, byPerson gives Review to person 1001, and draft is unpublished with Edit for
        // the referee.
        var (_, byRole) = await Report(203, "Access by role");
        await Grant(byRole, AccessPolicy.Edit, MatchRole.Referee);
        await Grant(byRole, AccessPolicy.View, MatchRole.HomeClub);
        var (_, byPerson) = await Report(203, "Access by person");
        await Grant(byPerson, AccessPolicy.Review, personId: 1001);
        var (_, draft) = await Report(203, "Access draft", publish: false);
        await Grant(draft, AccessPolicy.Edit, MatchRole.Referee);
        var mine = new[] { byRole, byPerson, draft };

        // The helper asserts that Reports and Permissions list the same ids in the same order. It
        // then keeps only this test's three reports, in the order of mine, so reports that other
        // tests put on match 203 do not change the result.
        async Task<List<(Guid, bool, bool, bool)>> Seen(HttpClient client)
        {
            var read = (await client.Get($"{Api}/get-reports-by-match-id?matchId=203")).Data<GetReportsByMatchIdResponse>();
            Assert.Equal(read.Reports.Select(p => p.ReportId), read.Permissions.Select(p => p.ReportId));
            return read.Permissions.Where(p => mine.Contains(p.ReportId)).OrderBy(p => Array.IndexOf(mine, p.ReportId)).Select(p => (p.ReportId, p.CanView, p.CanEdit, p.CanReview)).ToList();
        }

        var referee = _api.User("1001", null, Permissions.Roles.USER);
        var homeClub = _api.User("6101", "4", Permissions.Roles.USER_CLUB);
        var otherClub = _api.User("6102", "3", Permissions.Roles.USER_CLUB);
        // Person 1001 gets byRole with view and edit, and byPerson with view and review; draft is
        // left out even though the referee role has Edit on it.
        Assert.Equal(new[] { (byRole, true, true, false), (byPerson, true, false, true) }, await Seen(referee));
        Assert.Equal(new[] { (byRole, true, false, false) }, await Seen(homeClub));
        Assert.Empty(await Seen(otherClub));
        // The admin sees all three reports, the unpublished draft included, with every flag set.
        Assert.Equal(mine.Select(p => (p, true, true, true)), await Seen(_admin));

        // The trailing number is the status each call expects: the home club has no grant on
        // byPerson, the referee may not read the draft's state, and an unknown report id or match
        // id gives 404.
        await homeClub.Get($"{Api}/get-report-by-id?reportId={byPerson}", 403);
        await referee.Get($"{Api}/get-report-state?reportId={draft}", 403);
        await referee.Get($"{Api}/get-report-by-id?reportId={Guid.NewGuid()}", 404);
        await referee.Get($"{Api}/get-reports-by-match-id?matchId=999", 404);
    }

    [Fact]
    public async Task A_user_lists_their_reports_their_matches_and_the_leagues()
    {
        // User 6201 gets grants on current and earlier only, so hidden must stay out of every
        // list.
        var (_, current) = await Report(201, "List b current");
        var (_, earlier) = await Report(101, "List a earlier");
        var (_, hidden) = await Report(102, "List c hidden");
        await Grant(current, AccessPolicy.View, personId: 6201);
        await Grant(earlier, AccessPolicy.Edit, personId: 6201);
        var user = _api.User("6201", null, Permissions.Roles.USER);

        // Ordered by title, "List a earlier" comes before "List b current", so page 2 of size 1
        // holds current; a totalCount of 2 shows that hidden is not counted.
        var page = await user.Get($"{Api}/get-paged-reports?pageNumber=2&pageSize=1&orderBy=Title");
        Assert.Equal(2, page.GetProperty("totalCount").GetInt32());
        Assert.Equal(current, Assert.Single(page.Data<List<GetPagedReportsResponse>>()).ReportId);

        var matches = (await user.Get($"{Api}/get-paged-matches?pageNumber=1&pageSize=10&orderBy=Match.MatchId")).Data<List<GetPagedMatchesResponse>>();
        // Ordering by Match.MatchId gives 101 then 201, and each match carries exactly one report
        // this user may see.
        Assert.Equal(new[] { (101, earlier), (201, current) }, matches.Select(p => (p.Match.MatchId, Assert.Single(p.Reports).ReportId)));
        // The league, season, matchday and search filters are expected to leave only match 201.
        var filtered = (await user.Get($"{Api}/get-paged-matches?pageNumber=1&pageSize=10&leagueId=WFL&season=2026&matchday=1&searchString=eastport")).Data<List<GetPagedMatchesResponse>>();
        Assert.Equal(201, Assert.Single(filtered).Match.MatchId);

        var leagues = (await user.Get($"{Api}/get-leagues")).Data<List<LeaguesResponseItem>>();
        // Each league is flattened to "Id Season: rounds" strings, in the order the endpoint
        // returns them.
        Assert.Equal(new[] { "WFL 2025: 1,2", "WFL 2026: 1,2", "WCUP 2026: 1" },
            leagues.SelectMany(l => l.Seasons.Select(s => $"{l.Id} {s.Season}: {string.Join(",", s.Rounds)}")));
    }

    [Fact]
    public async Task A_report_shows_its_state_and_the_question_shared_from_the_same_match()
    {
        // Source and target are on match 204, and the other template's report is on match 203.
        var sourceForm = TextForm();
        var (sourceTemplate, source) = await Report(204, "Shared source", form: sourceForm);
        var (otherMatchTemplate, _) = await Report(203, "Shared other match");
        var form = TextForm();
        var (_, target) = await Report(204, "Shared target", form: form);
        var (weather, crowd) = (form.Sections[0].Questions[0], form.Sections[0].Questions[1]);
        // The shared question is the source form's Crowd question.
        var sharedQuestion = sourceForm.Sections[0].Questions[1].QuestionId;

        // These writes go straight to the context, which lives only in this scope and is released
        // after SaveChangesAsync.
        using (var scope = _api.Services.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<IMatchreportingContext>();
            var report = await context.Reports.FindAsync(target);
            // This share shows the source's Crowd question at the target's Weather question, taken
            // from version 1 of the source template.
            report.DataShares.Add(new DataShare { Id = Guid.NewGuid(), QuestionId = weather.QuestionId, SourceTemplateId = sourceTemplate, SourceVersion = 1, SourceQuestionId = sharedQuestion });
            // This share has no QuestionId and points at a template whose report is on match 203;
            // the read below expects only the first share.
            report.DataShares.Add(new DataShare { Id = Guid.NewGuid(), SourceTemplateId = otherMatchTemplate, SourceVersion = 1, SourceQuestionId = sharedQuestion });
            // Only Crowd is answered, so Weather fails its NonEmpty rule and is the single invalid
            // question.
            context.Answers.Add(new Answer { Id = Guid.NewGuid(), ReportId = target, QuestionId = crowd.QuestionId, Data = new AnswerRowModel(new AnswerModel[] { new TextAnswerModel(crowd.Fields[0].FieldId, "12000") }) });
            await context.SaveChangesAsync();
        }

        var read = (await _admin.Get($"{Api}/get-report-by-id?reportId={target}")).Data<GetReportByIdResponse>();
        Assert.Equal((204, 3, "Crowd"), (read.Match.MatchId, read.Personnel.Count(), read.Form.Sections.Single().Questions.Last().Text));
        Assert.False(read.State.IsValid);
        Assert.Equal(new[] { weather.QuestionId }, read.State.InvalidQuestions);
        var share = Assert.Single(read.DataShares);
        // The share resolves to the source report's id and title, along with the shared question's
        // id and its text "Crowd".
        Assert.Equal((weather.QuestionId, source, "Shared source", sharedQuestion, "Crowd"),
            (share.ShowAtQuestionId, share.SharedReportId, share.SharedReportTitle, share.SharedQuestion.QuestionId, share.SharedQuestion.Text));
        Assert.True(read.Permissions.IsAdmin);

        // The separate state endpoint must report the same invalid question as the full read.
        var state = (await _admin.Get($"{Api}/get-report-state?reportId={target}")).Data<ReportStateModel>();
        Assert.Equal(new[] { weather.QuestionId }, state.InvalidQuestions);
    }
}
