/*
 * Tests for the admin template endpoints and for value equality of FormModel. One test walks a
 * template through create, read, edit, two snapshots, listing, snapshot read and delete. The other
 * tests check that a deep copy equals its form, that an empty title returns 400 with its message,
 * and that the admin area answers 403 without the admin role and 401 without a token.
 */
using System.Text.Json;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries;
using Welvevex.Matchreporting.Infrastructure;

namespace Welvevex.Matchreporting.Tests;

[Collection("api")]
public class TemplateTests
{
    private const string Api = "api/admin/templates";
    private readonly ApiFixture _api;

    public TemplateTests(ApiFixture api)
    {
        _api = api;
    }

    /// <summary>
    /// The form has one table question allowing 1 to 3 rows of a yellow/red select; its rule marks
    /// the select invalid unless it equals "yellow".
    /// </summary>
    public static FormModel TableForm()
    {
        var select = new SelectFieldModel { Label = "Card", Options = { new FieldOptionModel { Value = "yellow", Text = "Yellow" }, new FieldOptionModel { Value = "red", Text = "Red" } } };
        var question = new QuestionModel
        {
            Text = "Cards",
            FieldSet = new TableFieldSetModel { MinRows = 1, MaxRows = 3 },
            Fields = { select },
            ValidationRules = { new ValidationRuleModel { InvalidFields = { select.FieldId }, ErrorMessage = "Only yellow", ValidWhen = new EqualsValueModel { FieldId = select.FieldId, Value = "yellow" } } }
        };
        return new FormModel { Sections = { new SectionModel { Title = "Discipline", Questions = { question } } } };
    }

    [Fact]
    public async Task Templates_are_created_edited_snapshot_listed_and_deleted()
    {
        var admin = _api.Admin();
        var form = TableForm();
        // A command without a TemplateId creates a template, and the response data holds the new
        // id.
        var id = (await admin.Post($"{Api}/create-or-edit-template", new CreateOrEditTemplateCommand { Title = "Template job", Description = "Cards", Prefix = "TJ", Form = form })).Data<Guid>();

        var read = (await admin.Get($"{Api}/get-template-by-id?templateId={id}")).Data<GetTemplateByIdResponse>();
        Assert.Equal(("Template job", "Cards", "TJ"), (read.Title, read.Description, read.Prefix));
        // Serializing both with the shared JsonDefaults.Options compares the whole form tree, ids
        // included.
        Assert.Equal(JsonSerializer.Serialize(form, JsonDefaults.Options), JsonSerializer.Serialize(read.Form, JsonDefaults.Options));

        // Passing the TemplateId edits the template; Description and Prefix are not set in this
        // call.
        await admin.Post($"{Api}/create-or-edit-template", new CreateOrEditTemplateCommand { TemplateId = id, Title = "Template job edited", Form = form });
        Assert.Equal("Template job edited", (await admin.Get($"{Api}/get-template-by-id?templateId={id}")).Data<GetTemplateByIdResponse>().Title);

        var first = (await admin.Post($"{Api}/make-snapshot", new MakeSnapshotCommand { TemplateId = id, Title = "Season start" })).Data<MakeSnapshotResponse>();
        var second = (await admin.Post($"{Api}/make-snapshot", new MakeSnapshotCommand { TemplateId = id, Title = "Winter break" })).Data<MakeSnapshotResponse>();
        // Snapshot versions of a template count up from 1.
        Assert.Equal((1, 2), (first.Version, second.Version));

        // The search text matches the edited title, and withSnapshotsOnly keeps templates that
        // have snapshots.
        var page = (await admin.Get($"{Api}/get-paged-templates?pageNumber=1&pageSize=10&withSnapshotsOnly=true&searchString=job edited")).Data<List<TemplateResponseItem>>();
        Assert.Equal(new[] { "Season start", "Winter break" }, Assert.Single(page).Snapshots.Select(p => p.Title));
        var snapshots = (await admin.Get($"{Api}/get-snapshots-for-template?templateId={id}&orderBy=Version desc")).Data<List<SnapshotResponseItem>>();
        // "Version desc" reverses the snapshot order.
        Assert.Equal(new[] { 2, 1 }, snapshots.Select(p => p.Version));

        var snapshot = (await admin.Get($"{Api}/get-template-snapshot-by-id?templateId={id}&version=2")).Data<GetTemplateSnapshotByIdResponse>();
        // Snapshot 2 keeps its own version title alongside the template title, which was already
        // edited when it was taken.
        Assert.Equal(("Winter break", "Template job edited"), (snapshot.VersionTitle, snapshot.Title));
        Assert.Equal("Only yellow", snapshot.Form.Sections[0].Questions[0].ValidationRules[0].ErrorMessage);

        // Deleting the template makes both the template and its snapshots return 404.
        await admin.Post($"{Api}/delete-template", new DeleteTemplateCommand { TemplateId = id });
        await admin.Get($"{Api}/get-template-by-id?templateId={id}", 404);
        await admin.Get($"{Api}/get-template-snapshot-by-id?templateId={id}&version=1", 404);
    }

    [Fact]
    public void A_form_and_its_deep_copy_are_equal_with_equal_hashes_also_with_unset_parts()
    {
        var form = TableForm();
        var question = form.Sections[0].Questions[0];
        // Fields of other kinds, nested predicates, and rules left at their defaults are added so
        // that unset parts are also compared.
        question.Fields.Add(new RadioFieldModel { Options = { new FieldOptionModel { Value = "a", Text = "A" } } });
        question.Fields.Add(new FileFieldModel { AllowedMimeTypes = { "image/png" } });
        question.Fields.Add(ToggleFieldModel.CreateDefault());
        question.InvisibilityRules.Add(new InvisibilityRuleModel { InvisibleFields = { question.Fields[1].FieldId }, InvisibleWhen = new AnyModel { Predicates = { new AllModel { Predicates = { new NotModel() } } } } });
        question.InvisibilityRules.Add(new InvisibilityRuleModel());
        question.ValidationRules.Add(new ValidationRuleModel());

        var copy = form.DeepCopy();
        // Equal depends on the model's equality, and equal objects must also yield equal hash
        // codes.
        Assert.Equal(form, copy);
        Assert.Equal(form.GetHashCode(), copy.GetHashCode());
    }

    [Fact]
    public async Task Empty_title_answers_400_with_its_message()
    {
        // Posting an empty title with an empty form should return 400, with the validation
        // messages in a "messages" array.
        var body = await _api.Admin().Post($"{Api}/create-or-edit-template", new CreateOrEditTemplateCommand { Title = "", Form = new FormModel() }, 400);
        Assert.Contains("'Title' must not be empty.", body.GetProperty("messages").EnumerateArray().Select(p => p.GetString()));
    }

    [Fact]
    public async Task Admin_area_needs_the_admin_role_and_a_token()
    {
        var user = _api.User("5001", null, Permissions.Roles.USER);
        // The status is read from GetAsync directly: a USER-role client gets 403, and a client
        // with no token gets 401.
        Assert.Equal(403, (int)(await user.GetAsync($"{Api}/get-paged-templates?pageNumber=1&pageSize=10")).StatusCode);
        Assert.Equal(401, (int)(await _api.CreateClient().GetAsync($"{Api}/get-paged-templates?pageNumber=1&pageSize=10")).StatusCode);
    }
}
