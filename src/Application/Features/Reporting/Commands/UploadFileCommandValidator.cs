/*
 * Rejects upload commands with empty ids or content type, or a badly shaped filename.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands;

public class UploadFileCommandValidator : AbstractValidator<UploadFileCommand>
{
    public UploadFileCommandValidator()
    {
        RuleFor(p => p.ReportId).NotEmpty();
        RuleFor(p => p.QuestionId).NotEmpty();
        RuleFor(p => p.FieldId).NotEmpty();
        // Only the end is matched: "report.pdf" passes, and "report.PDF" fails on the uppercase
        // extension.
        RuleFor(p => p.UntrustedFilename).Matches("[\\w_\\-]+\\.[a-z]+$");
        RuleFor(p => p.ContentType).NotEmpty();
    }
}
