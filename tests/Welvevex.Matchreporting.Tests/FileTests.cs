/*
 * Integration tests for report file uploads, covering both paths. In the first,
 * create-new-file-sas returns a signed link and the client writes the bytes to storage itself; in
 * the second, the server takes the bytes through upload-file. Setup creates a report whose single
 * question has a file field and a text field, and gives one person edit access. Upload sends the
 * multipart form and returns the status and body without asserting, so refusals can be checked.
 * Stored reads blobs under reports/{reportId}/{fileId}. The tests check the filenames and file
 * numbers the server assigns, the stored bytes, and refusals by type, size, field, filename,
 * access and report status.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using Azure.Storage.Blobs;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;
using Welvevex.Matchreporting.Application.Features.Reporting.Commands;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Tests;

[Collection("api")]
public class FileTests
{
    private const string Api = "api/reporting";
    /// <summary>
    /// Shared by all tests in the class; it points at the container the server writes report files
    /// to.
    /// </summary>
    private static readonly BlobContainerClient Blobs = new("UseDevelopmentStorage=true", "matchreporting");
    private readonly ApiFixture _api;

    public FileTests(ApiFixture api)
    {
        _api = api;
    }

    /// <summary>A report (published unless told otherwise) whose one question has a file field (pdf up to 100 bytes, webm up to 1000) and a text field; the user may edit it.</summary>
    private async Task<(HttpClient User, Guid ReportId, Guid QuestionId, Guid FileFieldId, Guid TextFieldId)> Setup(int userId, int? matchId, bool publish = true)
    {
        // Two limits apply: MaxAllowedFileSize to the pdf (100 bytes) and MaxAllowedFileSizeVideos
        // to the webm (1000 bytes), which the refusal test probes with 101 and 1001 bytes.
        var file = new FileFieldModel { Label = "Evidence", MaxAllowedFileSize = 100, MaxAllowedFileSizeVideos = 1000, AllowedMimeTypes = { "application/pdf", "video/webm" } };
        var text = new TextFieldModel { Label = "Note" };
        // Setup returns QuestionId and the FieldIds read from these model objects, so later
        // requests address the question and fields of the created report.
        var question = new QuestionModel { Text = "Evidence", FieldSet = new SimpleFieldSetModel(), Fields = { file, text } };
        var admin = _api.Admin();
        var (_, reportId) = await admin.CreateReport(new FormModel { Sections = { new SectionModel { Title = "Files", Questions = { question } } } }, matchId, publish);
        // Edit access for this person id is what lets the returned user client request and upload
        // files; a user without it gets 403 in the refusal test.
        await admin.Post("api/admin/reports/give-access-to-person", new GiveAccessToPersonCommand { ReportId = reportId, PersonId = userId, Access = AccessPolicy.Edit });
        // The client uses the same id as the person given access, and only the plain USER role.
        return (_api.User(userId.ToString(), null, Permissions.Roles.USER), reportId, question.QuestionId, file.FieldId, text.FieldId);
    }

    private static async Task<(int Status, JsonElement Body)> Upload(HttpClient client, Guid reportId, Guid questionId, Guid fieldId, byte[] data, string contentType, string filename)
    {
        var file = new ByteArrayContent(data);
        file.Headers.ContentType = new MediaTypeHeaderValue(contentType);
        var content = new MultipartFormDataContent
        {
            { new StringContent(reportId.ToString()), "reportId" },
            { new StringContent(questionId.ToString()), "questionId" },
            { new StringContent(fieldId.ToString()), "fieldId" },
            { file, "file", filename }
        };
        // The status is returned rather than asserted, so a caller can expect a refusal.
        var response = await client.PostAsync($"{Api}/upload-file", content);
        return ((int)response.StatusCode, JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.Clone());
    }

    /// <summary>
    /// This is the blob path that the signed link writes to and that upload-file stores into.
    /// </summary>
    private static async Task<byte[]> Stored(Guid reportId, Guid fileId) =>
        (await Blobs.GetBlobClient($"reports/{reportId}/{fileId}").DownloadContentAsync()).Value.Content.ToArray();

    [Fact]
    public async Task Upload_link_names_the_file_takes_its_bytes_and_the_file_is_saved_as_answer()
    {
        var (user, reportId, questionId, fieldId, textId) = await Setup(8101, 201);
        var sas = (await user.Post($"{Api}/create-new-file-sas", new CreateNewFileSASCommand
        {
            ReportId = reportId, QuestionId = questionId, FieldId = fieldId, UntrustedFilename = "red-card.pdf", ContentType = "application/pdf", Size = 5
        })).Data<CreateNewFileSASResponse>();
        // The server names the file itself, so the returned name is not the UntrustedFilename.
        // This is the report's first file, number 1.
        Assert.Equal(("WFL-2026_01-1_NFC-EPA_REP001.pdf", 1), (sas.Filename, sas.Filenumber));

        // The link is written with a fresh HttpClient that has no API credentials; an Azure blob
        // PUT needs the x-ms-blob-type header, here BlockBlob.
        var put = new HttpRequestMessage(HttpMethod.Put, sas.UriWithSAS) { Content = new ByteArrayContent(new byte[] { 1, 2, 3, 4, 5 }) };
        put.Headers.Add("x-ms-blob-type", "BlockBlob");
        Assert.True((await new HttpClient().SendAsync(put)).IsSuccessStatusCode);
        // Reading the blob back confirms that the link pointed at reports/{reportId}/{FileId}.
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, await Stored(reportId, sas.FileId));

        // The descriptor is built from the SAS response fields, so the answer refers to exactly
        // the file the link wrote.
        var descriptor = new FileDescriptorModel(sas.FileId, sas.ContentType, sas.Size, sas.Filename, sas.Filenumber);
        // A row holds one answer per field, and the file answer carries a list of descriptors,
        // here just one.
        var row = new AnswerRowModel(new AnswerModel[] { new FileAnswerModel(fieldId, new[] { descriptor }), new TextAnswerModel(textId, "Evidence") });
        var answer = (await user.Post($"{Api}/add-or-edit-answer", new AddOrEditAnswerCommand { ReportId = reportId, QuestionId = questionId, Answer = row })).Data<AnswerResponseItem>();
        // The saved answer must give back the same descriptor for the file field; Retrieve returns
        // an object, hence the cast.
        Assert.Equal(descriptor, Assert.Single((IEnumerable<FileDescriptorModel>)answer.Data.Retrieve(fieldId)));
    }

    [Fact]
    public async Task Upload_through_the_server_stores_the_bytes_with_the_next_filenumber()
    {
        var (user, reportId, questionId, fieldId, _) = await Setup(8102, null);
        // This SAS is requested but never used; requesting it already takes file number 1, so the
        // server upload that follows gets number 2.
        await user.Post($"{Api}/create-new-file-sas", new CreateNewFileSASCommand
        {
            ReportId = reportId, QuestionId = questionId, FieldId = fieldId, UntrustedFilename = "first.pdf", ContentType = "application/pdf", Size = 5
        });

        var (status, body) = await Upload(user, reportId, questionId, fieldId, new byte[] { 9, 8, 7 }, "application/pdf", "second.pdf");
        Assert.Equal(200, status);
        var file = body.Data<FileDescriptorModel>();
        // Number 2 follows the number taken by the SAS request. The size is the 3 uploaded bytes,
        // and the client's name second.pdf is not kept.
        Assert.Equal(("REP002.pdf", 2, 3L, "application/pdf"), (file.Filename, file.Filenumber, file.Size, file.ContentType));
        Assert.Equal(new byte[] { 9, 8, 7 }, await Stored(reportId, file.FileId));
    }

    [Fact]
    public async Task Files_are_refused_by_type_size_field_filename_access_and_report_status()
    {
        var (user, reportId, questionId, fieldId, textId) = await Setup(8103, 202);
        // Builds a SAS command for this report and question. The field defaults to the file field,
        // so only the text-field case overrides it.
        CreateNewFileSASCommand Sas(string filename, string contentType, long size, Guid? field = null) => new()
        {
            ReportId = reportId, QuestionId = questionId, FieldId = field ?? fieldId, UntrustedFilename = filename, ContentType = contentType, Size = size
        };

        // image/png is not in AllowedMimeTypes, so upload-file refuses it with 400.
        Assert.Equal(400, (await Upload(user, reportId, questionId, fieldId, new byte[] { 1 }, "image/png", "photo.png")).Status);
        // 101 bytes is one over the pdf limit of 100.
        await user.Post($"{Api}/create-new-file-sas", Sas("big.pdf", "application/pdf", 101), 400);
        // 1001 bytes is over the video limit of 1000.
        await user.Post($"{Api}/create-new-file-sas", Sas("clip.webm", "video/webm", 1001), 400);
        // 500 bytes passes for webm even though it is far over the pdf limit, because videos use
        // their own limit.
        await user.Post($"{Api}/create-new-file-sas", Sas("clip.webm", "video/webm", 500));
        // The text field cannot take files.
        await user.Post($"{Api}/create-new-file-sas", Sas("note.pdf", "application/pdf", 5, textId), 400);
        // A name with a space and no extension is refused, and the first message names the
        // Untrusted Filename property.
        var body = await user.Post($"{Api}/create-new-file-sas", Sas("report pdf", "application/pdf", 5), 400);
        Assert.Contains("Untrusted Filename", body.GetProperty("messages")[0].GetString());

        // Person 8104 has no access entry on this report, so the request answers 403.
        await _api.User("8104", null, Permissions.Roles.USER).Post($"{Api}/create-new-file-sas", Sas("a.pdf", "application/pdf", 5), 403);
        // The admin gets 400 on this unpublished report, so no file can be added before
        // publishing, even by an admin.
        var draft = await Setup(8105, null, publish: false);
        await _api.Admin().Post($"{Api}/create-new-file-sas", new CreateNewFileSASCommand
        {
            ReportId = draft.ReportId, QuestionId = draft.QuestionId, FieldId = draft.FileFieldId, UntrustedFilename = "a.pdf", ContentType = "application/pdf", Size = 5
        }, 400);
    }
}
