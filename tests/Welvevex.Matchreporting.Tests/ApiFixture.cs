using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Infrastructure;

namespace Welvevex.Matchreporting.Tests;

/// <summary>
/// The server on a temporary SQLite file, shared by all tests, with clients for tokens of the sign-in stand-in.
/// </summary>
public class ApiFixture : WebApplicationFactory<Program>
{
    /// <summary>
    /// A new file name for each fixture keeps separate test runs from sharing a database.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"matchreporting-{Guid.NewGuid()}.db");

    protected override void ConfigureWebHost(Microsoft.AspNetCore.Hosting.IWebHostBuilder builder)
    {
        // Pooling is off so that no pooled connection keeps the file open when Dispose deletes it.
        builder.UseSetting("ConnectionStrings:Matchreporting", $"Data Source={_database};Pooling=false");
    }

    /// <summary>
    /// With no claims the token request has an empty body, which yields the admin token.
    /// </summary>
    public HttpClient Admin() => Client(null);

    /// <summary>A client with a token for these claims; roles are Permissions.Roles values.</summary>
    public HttpClient User(string userId, string clubId = null, params string[] roles) =>
        Client(new { userId, clubId, name = $"User {userId}", email = $"user{userId}@league.example", roles });

    private HttpClient Client(object claims)
    {
        var client = CreateClient();
        var response = claims == null
            ? client.PostAsync("api/identity/token", null).Result
            : client.PostAsJsonAsync("api/identity/token", claims).Result;
        // The token is taken from the "token" property of the response body.
        var token = response.Content.ReadFromJsonAsync<JsonElement>().Result.GetProperty("token").GetString();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    protected override void Dispose(bool disposing)
    {
        // The server is disposed first, so the file is deleted only after its connections are
        // gone.
        base.Dispose(disposing);
        File.Delete(_database);
    }
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFixture>
{
}

public static class HttpClientExtensions
{
    /// <summary>POSTs the command as JSON and gives the answer's body.</summary>
    public static async Task<JsonElement> Post(this HttpClient client, string uri, object command, int status = 200)
    {
        var response = await client.PostAsJsonAsync(uri, command, JsonDefaults.Options);
        return await Read(response, status);
    }

    public static async Task<JsonElement> Get(this HttpClient client, string uri, int status = 200) => await Read(await client.GetAsync(uri), status);

    /// <summary>A template with this form, its snapshot 1 and a report of it for the match, published unless told otherwise.</summary>
    public static async Task<(Guid TemplateId, Guid ReportId)> CreateReport(this HttpClient admin, FormModel form, int? matchId, bool publish = true, string title = "Report")
    {
        var templateId = (await admin.Post("api/admin/templates/create-or-edit-template", new CreateOrEditTemplateCommand { Title = title, Prefix = "REP", Form = form })).Data<Guid>();
        await admin.Post("api/admin/templates/make-snapshot", new MakeSnapshotCommand { TemplateId = templateId, Title = $"{title} v1" });
        var reportId = (await admin.Post("api/admin/reports/create-report-from-snapshot", new CreateReportFromSnapshotCommand
        {
            Title = title, Description = "Test report", Prefix = "REP", TemplateId = templateId, Version = 1, MatchId = matchId, FixedDueDateUTC = DateTime.UtcNow.AddDays(7)
        })).Data<Guid>();
        if (publish)
            await admin.Post("api/admin/reports/publish-report", new PublishReportCommand { ReportId = reportId });
        return (templateId, reportId);
    }

    /// <summary>The answer's "data", deserialized with the server's JSON options.</summary>
    public static T Data<T>(this JsonElement body) => body.GetProperty("data").Deserialize<T>(JsonDefaults.Options);

    private static async Task<JsonElement> Read(HttpResponseMessage response, int status)
    {
        var text = await response.Content.ReadAsStringAsync();
        // The check is on the exact status, and a failure shows the status, URI and body.
        Assert.True((int)response.StatusCode == status, $"{(int)response.StatusCode} {response.RequestMessage.RequestUri}: {text}");
        // An empty body gives a default JsonElement, on which GetProperty throws. Clone detaches
        // the element from its JsonDocument.
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement.Clone();
    }
}
