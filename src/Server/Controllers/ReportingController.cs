/*
 * Endpoints for any authenticated user to fill in reports and move them through their lifecycle.
 * POST actions edit answers, review questions, submit, unsubmit and close reports and handle file
 * uploads, while GET actions read reports, matches, leagues and per-question answers. Every action
 * only builds or binds a request and returns the mediator's result with a 200, so any rule about
 * who may edit a report or which state change is allowed sits in the handlers. Names such as
 * CloseReportCommand and GetPagedMatchesQuery resolve through this file's Reporting usings.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Welvevex.Matchreporting.Application.Features.Reporting.Commands;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;

namespace Welvevex.Matchreporting.Server.Controllers;

[ApiController]
[Route("api/reporting")]
[Authorize]
public class ReportingController : ControllerBase
{
    private readonly IMediator _mediator;

    public ReportingController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost("add-or-edit-answer")]
    public async Task<IActionResult> AddOrEditAnswer(AddOrEditAnswerCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("delete-answer")]
    public async Task<IActionResult> DeleteAnswer(DeleteAnswerCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("review-question")]
    public async Task<IActionResult> ReviewQuestion(ReviewQuestionCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("submit-report")]
    public async Task<IActionResult> SubmitReport(SubmitReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("un-submit-report")]
    public async Task<IActionResult> UnSubmitReport(UnSubmitReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("close-report")]
    public async Task<IActionResult> CloseReport(CloseReportCommand command) => Ok(await _mediator.Send(command));

    [HttpPost("create-new-file-sas")]
    public async Task<IActionResult> CreateNewFileSAS(CreateNewFileSASCommand command) => Ok(await _mediator.Send(command));

    /// <summary>
    /// Form fields carry the three ids and the file. They are passed by position to
    /// UploadFileCommand together with the file's name, type, length and its OpenReadStream method,
    /// which the handler calls to read the content.
    /// </summary>
    [HttpPost("upload-file")]
    public async Task<IActionResult> UploadFile([FromForm] Guid reportId, [FromForm] Guid questionId, [FromForm] Guid fieldId, IFormFile file) =>
        Ok(await _mediator.Send(new UploadFileCommand(reportId, questionId, fieldId, file.FileName, file.ContentType, file.Length, file.OpenReadStream)));

    [HttpGet("get-paged-reports")]
    public async Task<IActionResult> GetPagedReports(int pageNumber, int pageSize, string orderBy, string searchString) =>
        Ok(await _mediator.Send(new GetPagedReportsQuery(pageNumber, pageSize, orderBy, searchString)));

    /// <summary>
    /// The nullable dates and matchday let the client leave those filters out; a missing fromDate
    /// or matchday binds as null rather than as a default value.
    /// </summary>
    [HttpGet("get-paged-matches")]
    public async Task<IActionResult> GetPagedMatches(int pageNumber, int pageSize, string orderBy, DateTime? fromDate, DateTime? toDate, string leagueId, string season, int? matchday, string searchString) =>
        Ok(await _mediator.Send(new GetPagedMatchesQuery(pageNumber, pageSize, orderBy, fromDate, toDate, leagueId, season, matchday, searchString)));

    [HttpGet("get-leagues")]
    public async Task<IActionResult> GetLeagues() => Ok(await _mediator.Send(new GetLeaguesQuery()));

    [HttpGet("get-reports-by-match-id")]
    public async Task<IActionResult> GetReportsByMatchId([FromQuery] GetReportsByMatchIdQuery query) => Ok(await _mediator.Send(query));

    [HttpGet("get-report-by-id")]
    public async Task<IActionResult> GetReportById([FromQuery] GetReportByIdQuery query) => Ok(await _mediator.Send(query));

    [HttpGet("get-report-state")]
    public async Task<IActionResult> GetReportState([FromQuery] GetReportStateQuery query) => Ok(await _mediator.Send(query));

    [HttpGet("get-question-answers-by-id")]
    public async Task<IActionResult> GetQuestionAnswersById([FromQuery] GetQuestionAnswersByIdQuery query) => Ok(await _mediator.Send(query));

    [HttpGet("get-previous-question-answers-by-id")]
    public async Task<IActionResult> GetPreviousQuestionAnswersById([FromQuery] GetPreviousQuestionAnswersByIdQuery query) => Ok(await _mediator.Send(query));

    [HttpGet("get-question-review-by-id")]
    public async Task<IActionResult> GetQuestionReviewById([FromQuery] GetQuestionReviewByIdQuery query) => Ok(await _mediator.Send(query));
}
