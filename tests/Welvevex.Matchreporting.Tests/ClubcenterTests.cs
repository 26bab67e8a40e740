/*
 * Integration tests for the admin club-center endpoints, which save uploaded files as blobs under
 * a clubcenter/ prefix in the development storage container and list them by access role. Send
 * builds the multipart form that the create and file-replace endpoints take. Blob reads the stored
 * bytes straight from storage, and List keeps only this run's categories from the public listing.
 * Each run puts a random tag at the start of its categories, so items that other runs or other
 * tests in the shared api collection leave behind do not change the counts.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using Azure.Storage.Blobs;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Commands;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Queries;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Tests;

[Collection("api")]
public class ClubcenterTests
{
    /// <summary>
    /// Admin route prefix; List reads from the non-admin api/clubcenter route instead.
    /// </summary>
    private const string Api = "api/admin/clubcenter";
    private readonly ApiFixture _api;
    /// <summary>
    /// Reads the storage emulator directly, so the tests can check what the server wrote without
    /// going through the API.
    /// </summary>
    private readonly BlobContainerClient _blobs = new("UseDevelopmentStorage=true", "matchreporting");

    public ClubcenterTests(ApiFixture api)
    {
        _api = api;
    }

    /// <summary>
    /// Each role becomes its own accessRoles field, so the server receives the roles as a repeated
    /// form key. For example, Details("Rules", "x Laws", Club) yields a title, the description
    /// "About Rules", the category and one accessRoles value, "Club".
    /// </summary>
    private static (string, string)[] Details(string title, string category, params DownloadItemAccessRole[] roles) =>
        [("title", title), ("description", $"About {title}"), ("category", category), .. roles.Select(p => ("accessRoles", p.ToString()))];

    /// <summary>
    /// Sends the fields plus one part named file with content type application/pdf. It asserts the
    /// expected status, using the body as the failure message, and returns the parsed body; Clone
    /// gives an element that no longer depends on the parsed document.
    /// </summary>
    private static async Task<JsonElement> Send(HttpClient client, string name, string filename, byte[] bytes, (string Name, string Value)[] fields, int status = 200)
    {
        var form = new MultipartFormDataContent();
        foreach (var field in fields)
            form.Add(new StringContent(field.Value), field.Name);
        var file = new ByteArrayContent(bytes);
        file.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
        form.Add(file, "file", filename);
        var response = await client.PostAsync($"{Api}/{name}", form);
        var body = await response.Content.ReadAsStringAsync();
        Assert.True((int)response.StatusCode == status, body);
        return JsonDocument.Parse(body).RootElement.Clone();
    }

    /// <summary>
    /// The blob name is clubcenter/ followed by the item id, so replacing an item's file overwrites
    /// the same blob, which the byte check after the replace relies on.
    /// </summary>
    private async Task<byte[]> Blob(Guid id) => (await _blobs.GetBlobClient($"clubcenter/{id}").DownloadContentAsync()).Value.Content.ToArray();

    /// <summary>
    /// The listing returns groups per category; only groups whose category starts with this run's
    /// tag are kept.
    /// </summary>
    private async Task<List<GetDownloadItemCollectionResponse>> List(HttpClient client, string categoryPrefix) =>
        (await client.Get("api/clubcenter/get-download-items")).Data<List<GetDownloadItemCollectionResponse>>().Where(p => p.Category.StartsWith(categoryPrefix)).ToList();

    [Fact]
    public async Task Download_items_are_created_changed_replaced_deleted_and_listed_by_role()
    {
        var admin = _api.Admin();
        // Eight hex characters of a new Guid, used to mark this run's categories.
        var tag = Guid.NewGuid().ToString("N")[..8];
        var rules = (await Send(admin, "create-download-item", "rules.pdf", [1, 2, 3],
            Details("Rules", $"{tag} Laws", DownloadItemAccessRole.Club))).Data<DownloadItemResponse>();
        var guide = (await Send(admin, "create-download-item", "guide.pdf", [4, 5],
            Details("Guide", $"{tag} Observing", DownloadItemAccessRole.MatchObserver))).Data<DownloadItemResponse>();
        // Size is the byte count of the upload (3 for rules.pdf), and the single role is the one
        // sent.
        Assert.Equal(("rules.pdf", "application/pdf", 3L, DownloadItemAccessRole.Club), (rules.Filename, rules.ContentType, rules.Size, Assert.Single(rules.AccessRoles)));
        Assert.Equal(new byte[] { 1, 2, 3 }, await Blob(rules.DownloadItemId));

        // The category stays the same while the roles widen to Club and MatchObserver, which
        // decides what the observer sees below.
        var changed = (await admin.Post($"{Api}/change-download-item-details", new ChangeDownloadItemDetailsCommand
        {
            DownloadItemId = rules.DownloadItemId, Title = "Rules 2026", Description = "New laws", Category = $"{tag} Laws",
            AccessRoles = [DownloadItemAccessRole.Club, DownloadItemAccessRole.MatchObserver]
        })).Data<DownloadItemResponse>();
        Assert.Equal(("Rules 2026", "New laws", 2), (changed.Title, changed.Description, changed.AccessRoles.Count()));

        // Only the item id goes with the new file, yet the title set by the details change must
        // survive and LastUpdated must move forward.
        var replaced = (await Send(admin, "update-download-item-file", "rules2026.pdf", [9, 9, 9, 9], [("downloadItemId", rules.DownloadItemId.ToString())])).Data<DownloadItemResponse>();
        Assert.Equal(("rules2026.pdf", 4L, "Rules 2026"), (replaced.Filename, replaced.Size, replaced.Title));
        Assert.True(replaced.LastUpdated > rules.LastUpdated);
        Assert.Equal(new byte[] { 9, 9, 9, 9 }, await Blob(rules.DownloadItemId));

        // A club user sees only the Laws category, since the Observing item is limited to match
        // observers.
        var club = await List(_api.User("6001", "1", Permissions.Roles.USER, Permissions.Roles.USER_CLUB), tag);
        Assert.Equal(($"{tag} Laws", "Rules 2026"), (Assert.Single(club).Category, Assert.Single(club[0].Items).Title));
        // An observer sees both categories, in this order: Laws through the widened roles and
        // Observing through its own role.
        var observer = await List(_api.User("2001", null, Permissions.Roles.USER, Permissions.Roles.USER_MATCHOBSERVER), tag);
        Assert.Equal(new[] { $"{tag} Laws", $"{tag} Observing" }, observer.Select(p => p.Category));
        // A user with neither role sees none of this run's items, while the admin sees both
        // categories.
        Assert.Empty(await List(_api.User("6002", null, Permissions.Roles.USER), tag));
        Assert.Equal(2, (await List(admin, tag)).Count);

        // Deleting also removes the blob, and a second delete of the same id is expected to answer
        // 404.
        await admin.Post($"{Api}/delete-download-item", new DeleteDownloadItemCommand { DownloadItemId = guide.DownloadItemId });
        Assert.False((await _blobs.GetBlobClient($"clubcenter/{guide.DownloadItemId}").ExistsAsync()).Value);
        Assert.Equal(new[] { $"{tag} Laws" }, (await List(admin, tag)).Select(p => p.Category));
        await admin.Post($"{Api}/delete-download-item", new DeleteDownloadItemCommand { DownloadItemId = guide.DownloadItemId }, 404);
    }

    [Fact]
    public async Task Filename_with_a_space_is_refused()
    {
        // The space in the filename makes the create call answer 400, with the message in the
        // body's messages array.
        var body = await Send(_api.Admin(), "create-download-item", "club rules.pdf", [1],
            Details("Spaced", "Spaced", DownloadItemAccessRole.User), 400);
        Assert.Contains("Filename must not contain any spaces and have a file extension.", body.GetProperty("messages").EnumerateArray().Select(p => p.GetString()));
    }
}
