/*
 * Wraps the rest of the pipeline and turns any exception thrown there into a JSON failure result,
 * choosing the HTTP status from the exception type.
 */
using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Infrastructure;

namespace Welvevex.Matchreporting.Server.Middlewares;

public class ErrorHandlerMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger<ErrorHandlerMiddleware> _logger;

    public ErrorHandlerMiddleware(RequestDelegate next, ILogger<ErrorHandlerMiddleware> logger)
    {
        _next = next;
        _logger = logger;
    }

    public async Task Invoke(HttpContext context)
    {
        try
        {
            await _next(context);
        }
        catch (Exception error)
        {
            // The first matching arm wins, so a type must stay above any base type it derives
            // from. A validation failure with two errors yields two messages; every other case
            // yields exactly one.
            var (status, messages) = error switch
            {
                ValidationException e => (HttpStatusCode.BadRequest, e.Errors.Select(p => p.ErrorMessage)),
                NotFoundException e => (HttpStatusCode.NotFound, new[] { e.Message }),
                ForbiddenException e => (HttpStatusCode.Forbidden, new[] { e.Message }),
                ApiException e => (HttpStatusCode.BadRequest, new[] { e.Message }),
                _ => (HttpStatusCode.InternalServerError, new[] { error.Message })
            };
            // Only the 500 case is logged; the other errors are reported only to the client.
            if (status == HttpStatusCode.InternalServerError)
                _logger.LogError(error, "Unhandled exception");

            context.Response.ContentType = "application/json";
            // The status and content type can be set only while the response has not yet started.
            context.Response.StatusCode = (int)status;
            await context.Response.WriteAsync(JsonSerializer.Serialize(Result.Fail(messages.ToList()), JsonDefaults.Options));
        }
    }
}
