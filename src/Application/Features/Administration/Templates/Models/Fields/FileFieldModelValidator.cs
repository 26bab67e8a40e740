/*
 * Requires each limit of a file field to be positive. Both size limits default to 0, so a new
 * field fails until both are set.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public class FileFieldModelValidator : AbstractValidator<FileFieldModel>
    {
        public FileFieldModelValidator()
        {
            RuleFor(x => x.MaxAllowedFiles)
                .GreaterThan(0);

            RuleFor(x => x.MaxAllowedFileSize)
                .GreaterThan(0);

            RuleFor(x => x.MaxAllowedFileSizeVideos)
                .GreaterThan(0);
        }
    }
}
