using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules;
using Welvevex.Matchreporting.Application.Features.Reporting.Commands;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Core.Enums;
using CloseReportCommand = Welvevex.Matchreporting.Application.Features.Reporting.Commands.CloseReportCommand;

namespace Welvevex.Matchreporting.Tests;

/// <summary>
/// All classes in the "api" collection share one ApiFixture, so they use one server and one
/// database, and xUnit runs them one after another. Each test therefore makes its own reports and
/// person ids.
/// </summary>
[Collection("api")]
public class AnswerTests
{
    private const string Api = "api/reporting";
    private const string Add = $"{Api}/add-or-edit-answer";
    private readonly ApiFixture _api;

    public AnswerTests(ApiFixture api)
    {
        _api = api;
    }

    /// <summary>A simple question whose first field must not be empty and a table question of one to two rows.</summary>
    private static (FormModel Form, QuestionModel Simple, QuestionModel Table) Form(int showPrevious = 0)
    {
        var mood = new TextFieldModel { Label = "Mood" };
        var simple = new QuestionModel
        {
            Text = "Referee behaviour", FieldSet = new SimpleFieldSetModel(), Fields = { mood, new TextFieldModel { Label = "Note" } },
            ShowNPreviousAnswers = showPrevious, PreviousAnswersTarget = TargetMatch.AwayTeam,
            ValidationRules = { new ValidationRuleModel { InvalidFields = { mood.FieldId }, ErrorMessage = "Mood needed", ValidWhen = new NonEmptyModel { FieldId = mood.FieldId } } }
        };
        // With one to two rows allowed, both zero rows and three rows fall outside the range. The
        // table tests below rely on these bounds.
        var table = new QuestionModel { Text = "Substitutions", FieldSet = new TableFieldSetModel { MinRows = 1, MaxRows = 2 }, Fields = { new TextFieldModel { Label = "Player" } } };
        return (new FormModel { Sections = { new SectionModel { Title = "Match", Questions = { simple, table } } } }, simple, table);
    }

    private static AddOrEditAnswerCommand Answer(Guid reportId, QuestionModel question, params string[] values) => new()
    {
        ReportId = reportId, QuestionId = question.QuestionId,
        Answer = new AnswerRowModel(question.Fields.Zip(values, (f, v) => (AnswerModel)new TextAnswerModel(f.FieldId, v)).ToList())
    };

    /// <summary>
    /// Admin grants the access first, then the person gets a token with only the USER role.
    /// personId must be numeric, because int.Parse throws otherwise.
    /// </summary>
    private async Task<HttpClient> Grant(Guid reportId, string personId, AccessPolicy access)
    {
        await _api.Admin().Post("api/admin/reports/give-access-to-person", new GiveAccessToPersonCommand { ReportId = reportId, PersonId = int.Parse(personId), Access = access });
        return _api.User(personId, null, Permissions.Roles.USER);
    }

    private static async Task<GetQuestionAnswersByIdResponse> Answers(HttpClient client, Guid reportId, QuestionModel question) =>
        (await client.Get($"{Api}/get-question-answers-by-id?reportId={reportId}&questionId={question.QuestionId}")).Data<GetQuestionAnswersByIdResponse>();

    [Fact]
    public async Task Editors_add_edit_and_delete_rows_and_read_them_back_with_their_status()
    {
        var (form, simple, table) = Form();
        var (_, reportId) = await _api.Admin().CreateReport(form, 201);
        var editor = await Grant(reportId, "7101", AccessPolicy.Edit);
        var viewer = await Grant(reportId, "7102", AccessPolicy.View);

        // The empty mood breaks the rule, yet the row is still stored. Its AnswerId is then used
        // to edit it.
        var row = (await editor.Post(Add, Answer(reportId, simple, "", "late"))).Data<AnswerResponseItem>();
        Assert.Equal(AnswerStatus.Invalid, (await Answers(viewer, reportId, simple)).Status);
        var edit = Answer(reportId, simple, "calm", "late");
        // Setting AnswerId turns the post into an edit of that row, so Rows stays at one.
        edit.AnswerId = row.AnswerId;
        await editor.Post(Add, edit);
        var read = await Answers(viewer, reportId, simple);
        var one = Assert.Single(read.Rows);
        Assert.Equal((AnswerStatus.Valid, row.AnswerId, "calm"), (read.Status, one.AnswerId, (string)one.Data.Retrieve(simple.Fields[0].FieldId)));

        // A question with no rows reads as Unanswered, not Invalid, even though MinRows is 1.
        Assert.Equal(AnswerStatus.Unanswered, (await Answers(editor, reportId, table)).Status);
        var rows = new List<Guid>();
        // The third add is still accepted. Exceeding MaxRows 2 only changes the status to Invalid.
        foreach (var player in new[] { "Ade", "Bo", "Cy" })
            rows.Add((await editor.Post(Add, Answer(reportId, table, player))).Data<AnswerResponseItem>().AnswerId);
        Assert.Equal(AnswerStatus.Invalid, (await Answers(editor, reportId, table)).Status);
        await editor.Post($"{Api}/delete-answer", new DeleteAnswerCommand { ReportId = reportId, QuestionId = table.QuestionId, AnswerId = rows[1] });
        read = await Answers(editor, reportId, table);
        Assert.Equal(AnswerStatus.Valid, read.Status);
        // Rows are sorted before comparing, because the test does not rely on the order the server
        // returns them in.
        Assert.Equal(new[] { "Ade", "Cy" }, read.Rows.Select(p => (string)p.Data.Retrieve(table.Fields[0].FieldId)).OrderBy(p => p));

        Assert.Contains("exactly the fields", (await editor.Post(Add, Answer(reportId, simple, "calm"), 400)).GetProperty("messages").ToString());
        // An AnswerId that no row has gives 404; it does not create a new row.
        edit.AnswerId = Guid.NewGuid();
        await editor.Post(Add, edit, 404);
        await editor.Get($"{Api}/get-question-answers-by-id?reportId={reportId}&questionId={Guid.NewGuid()}", 404);
        // View access can read but not write. A user with no grant at all (7103) cannot read
        // either.
        await viewer.Post(Add, Answer(reportId, simple, "calm", "late"), 403);
        await _api.User("7103", null, Permissions.Roles.USER).Get($"{Api}/get-question-answers-by-id?reportId={reportId}&questionId={simple.QuestionId}", 403);

        // An unpublished report refuses answers with 400, even from the admin.
        var (_, draftId) = await _api.Admin().CreateReport(form, 201, publish: false);
        await _api.Admin().Post(Add, Answer(draftId, simple, "calm", "late"), 400);
    }

    [Fact]
    public async Task Reports_are_submitted_when_valid_reopened_reviewed_and_closed()
    {
        var (form, simple, table) = Form();
        var (_, reportId) = await _api.Admin().CreateReport(form, 201);
        var editor = await Grant(reportId, "7201", AccessPolicy.Edit);
        var reviewer = await Grant(reportId, "7202", AccessPolicy.Review);
        var submit = new SubmitReportCommand { ReportId = reportId };

        await editor.Post(Add, Answer(reportId, simple, "", "late"));
        // The refusal names every question that blocks submission: one invalid, one unanswered.
        var refused = (await editor.Post($"{Api}/submit-report", submit, 400)).GetProperty("messages").ToString();
        Assert.Contains("Referee behaviour", refused);
        Assert.Contains("Substitutions", refused);

        var edit = Answer(reportId, simple, "calm", "late");
        edit.AnswerId = Assert.Single((await Answers(editor, reportId, simple)).Rows).AnswerId;
        await editor.Post(Add, edit);
        var row = (await editor.Post(Add, Answer(reportId, table, "Ade"))).Data<AnswerResponseItem>();
        var review = new ReviewQuestionCommand { ReportId = reportId, QuestionId = table.QuestionId, AnswerId = row.AnswerId, Review = new ReviewModel { Comment = "Fair", Rating = { HomeTeam = RatingScore.Positive, AwayTeam = RatingScore.Negative } } };
        // Reviewing is refused until the report is submitted.
        await reviewer.Post($"{Api}/review-question", review, 400);
        await editor.Post($"{Api}/submit-report", submit);

        // Once submitted, rows can be neither added nor deleted until un-submit-report.
        await editor.Post(Add, Answer(reportId, table, "Bo"), 400);
        await editor.Post($"{Api}/delete-answer", new DeleteAnswerCommand { ReportId = reportId, QuestionId = table.QuestionId, AnswerId = row.AnswerId }, 400);
        await editor.Post($"{Api}/un-submit-report", new UnSubmitReportCommand { ReportId = reportId });
        await editor.Post(Add, Answer(reportId, table, "Bo"));
        await editor.Post($"{Api}/submit-report", submit);

        // Edit access is not enough to review or close; these need Review access.
        await editor.Post($"{Api}/review-question", review, 403);
        await reviewer.Post($"{Api}/review-question", review);
        var read = Assert.Single((await editor.Get($"{Api}/get-question-review-by-id?reportId={reportId}&questionId={table.QuestionId}")).Data<GetQuestionReviewByIdResponse>().Rows);
        Assert.Equal((row.AnswerId, "Fair", RatingScore.Positive, RatingScore.Negative), (read.AnswerId, read.Data.Comment, read.Data.Rating.HomeTeam, read.Data.Rating.AwayTeam));

        await editor.Post($"{Api}/close-report", new CloseReportCommand { ReportId = reportId }, 403);
        await reviewer.Post($"{Api}/close-report", new CloseReportCommand { ReportId = reportId });
        // A closed report can no longer be un-submitted.
        await editor.Post($"{Api}/un-submit-report", new UnSubmitReportCommand { ReportId = reportId }, 400);
    }

    [Fact]
    public async Task Previous_answers_are_the_latest_submitted_or_closed_reports_for_the_named_team()
    {
        var admin = _api.Admin();
        var (form, simple, table) = Form(showPrevious: 2);
        var (templateId, reportId) = await admin.CreateReport(form, 203);
        async Task<Guid> Earlier(int matchId, ReportStatus status)
        {
            var id = (await admin.Post("api/admin/reports/create-report-from-snapshot", new CreateReportFromSnapshotCommand
                { Title = "Earlier", Description = "Earlier", Prefix = "EAR", TemplateId = templateId, Version = 1, MatchId = matchId, SyncDueDateFromMatchWithOffset = TimeSpan.FromDays(1) })).Data<Guid>();
            await admin.Post("api/admin/reports/publish-report", new PublishReportCommand { ReportId = id });
            await admin.Post(Add, Answer(id, simple, $"mood {matchId}", ""));
            await admin.Post(Add, Answer(id, table, "Ade"));
            if (status >= ReportStatus.Submitted)
                await admin.Post($"{Api}/submit-report", new SubmitReportCommand { ReportId = id });
            if (status == ReportStatus.Closed)
                await admin.Post($"{Api}/close-report", new CloseReportCommand { ReportId = id });
            return id;
        }

        // Of these six reports, the test expects only 201 (submitted) and 102 (closed), newest
        // first. Only two are expected because showPrevious is 2. The published report for 201 is
        // never listed.
        await Earlier(101, ReportStatus.Submitted);
        var closed102 = await Earlier(102, ReportStatus.Closed);
        var submitted201 = await Earlier(201, ReportStatus.Submitted);
        await Earlier(201, ReportStatus.Published);
        await Earlier(202, ReportStatus.Submitted);
        await Earlier(301, ReportStatus.Submitted);

        var previous = (await admin.Get($"{Api}/get-previous-question-answers-by-id?reportId={reportId}&questionId={simple.QuestionId}")).Data<GetPreviousQuestionAnswersByIdResponse>();
        Assert.Equal(new[] { (submitted201, 201), (closed102, 102) }, previous.PreviousReports.Select(p => (p.ReportId, p.Match.MatchId)));
        Assert.Equal("mood 201", Assert.Single(previous.PreviousReports.First().Answers).Data.Retrieve(simple.Fields[0].FieldId));
    }

    [Fact]
    public async Task Reset_report_leaves_the_report_without_answers()
    {
        var admin = _api.Admin();
        var (form, simple, _) = Form();
        var (_, reportId) = await admin.CreateReport(form, 201);
        await admin.Post(Add, Answer(reportId, simple, "calm", "late"));
        await admin.Post("api/admin/reports/reset-report", new ResetReportCommand { ReportId = reportId });
        // After a reset, reading answers still succeeds but gives no rows.
        Assert.Empty((await Answers(admin, reportId, simple)).Rows);
    }

    [Fact]
    public async Task Answers_are_read_through_a_data_share_of_a_report_of_the_same_match()
    {
        var admin = _api.Admin();
        var (form, simple, _) = Form();
        var (sourceTemplateId, sourceId) = await admin.CreateReport(form, 202, title: "Shared source");
        await admin.Post(Add, Answer(sourceId, simple, "calm", "late"));
        var uri = $"{Api}/get-question-answers-by-id?reportId={sourceId}&questionId={simple.QuestionId}";

        async Task<HttpClient> ViewerOfSharingReport(int matchId, string personId)
        {
            // The sharing report gets its own form. The share names the source template, version
            // and question, not the source report.
            var (_, sharingId) = await admin.CreateReport(Form().Form, matchId, title: "Sharing");
            await admin.Post("api/admin/reports/add-data-share", new AddDataShareCommand { ReportId = sharingId, SourceTemplateId = sourceTemplateId, SourceVersion = 1, SourceQuestionId = simple.QuestionId });
            return await Grant(sharingId, personId, AccessPolicy.View);
        }

        // A viewer of a report on the same match (202) can read the source report's answers. For
        // match 204 the same share gives 403.
        var rows = (await (await ViewerOfSharingReport(202, "7302")).Get(uri)).Data<GetQuestionAnswersByIdResponse>().Rows;
        Assert.Equal("calm", Assert.Single(rows).Data.Retrieve(simple.Fields[0].FieldId));
        await (await ViewerOfSharingReport(204, "7304")).Get(uri, 403);
    }
}
