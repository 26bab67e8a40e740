/*
 * Registers a new file upload for a file field on a report question and returns a URI for writing
 * the content to storage. The validator checks the ids, the shape of the filename and the content
 * type. The handler then loads the report with edit access, requires it to be published, and
 * checks the field, the MIME type and the size. Next, while holding a process-wide semaphore, it
 * takes the next per-report file number and builds the stored filename from it. It saves a
 * ReportFile row and returns an upload URI keyed by the report id and the new file id.
 */
using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Application.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Forms.Fields;
using Microsoft.EntityFrameworkCore;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class CreateNewFileSASCommand : IRequest<IResult<CreateNewFileSASResponse>>, ICommand
    {
        public Guid ReportId { get; set; }
        
        public Guid QuestionId { get; set; }
        
        public Guid FieldId { get; set; }
        
        /// <summary>
        /// Only the extension of this client-supplied name reaches the generated Filename. The full
        /// name is stored and echoed back as given.
        /// </summary>
        public string UntrustedFilename { get; set; }

        public string ContentType { get; set; }

        public long Size { get; set; }
    }

    public class CreateNewFileSASResponse
    {
        public Guid FileId { get; set; }

        public Guid ReportId { get; set; }

        public Guid QuestionId { get; set; }

        public Guid FieldId { get; set; }

        public int Filenumber { get; set; }

        public string UntrustedFilename { get; set; }

        public string Filename { get; set; }

        public string ContentType { get; set; }

        public long Size { get; set; }

        public string UriWithSAS { get; set; }
    }

    public class CreateNewFileSASCommandValidator : AbstractValidator<CreateNewFileSASCommand>
    {
        public CreateNewFileSASCommandValidator()
        {
            RuleFor(p => p.ReportId).NotEmpty();
            RuleFor(p => p.QuestionId).NotEmpty();
            RuleFor(p => p.FieldId).NotEmpty();
            // The pattern is anchored only at the end. "my match.mp4" passes because "match.mp4"
            // matches there, while "clip.MP4" fails because the extension must be lowercase.
            RuleFor(p => p.UntrustedFilename).Matches(@"[\w_\-]+\.[a-z]+$");
            RuleFor(p => p.ContentType).NotEmpty();
        }
    }

    internal class CreateNewFileSASCommandHandler : IRequestHandler<CreateNewFileSASCommand, IResult<CreateNewFileSASResponse>>
    {
        private readonly IMatchreportingContext _context;
        private readonly ReportAccessService _access;
        private readonly IMatchdataService _matchdata;
        private readonly IFileStorageService _storage;
        /// <summary>
        /// Static with a count of 1, so all handler instances in this process assign file numbers
        /// one at a time.
        /// </summary>
        private static readonly SemaphoreSlim FilenumberLock = new(1, 1);

        public CreateNewFileSASCommandHandler(IMatchreportingContext context, ReportAccessService access, IMatchdataService matchdata, IFileStorageService storage)
        {
            _context = context;
            _access = access;
            _matchdata = matchdata;
            _storage = storage;
        }

        public async Task<IResult<CreateNewFileSASResponse>> Handle(CreateNewFileSASCommand request, CancellationToken cancellationToken)
        {
            var (report, _) = await _context.GetReportAsync(_access, request.ReportId, p => p.CanEdit, cancellationToken);
            if (report.Status != ReportStatus.Published)
                throw new ApiException("Files can only be uploaded while the report is published.");
            var question = report.Form.Questions().FirstOrDefault(p => p.QuestionId == request.QuestionId) ?? throw new NotFoundException("Question not found.");
            var field = question.Fields.OfType<FileField>().FirstOrDefault(p => p.FieldId == request.FieldId) ?? throw new ApiException("The field is not a file field of the question.");
            // An empty allow-list accepts any content type. Otherwise the match is exact and
            // case-sensitive: "image/jpg" does not match "image/jpeg".
            if (field.AllowedMimeTypes.Any() && !field.AllowedMimeTypes.Contains(request.ContentType))
                throw new ApiException($"Files of type {request.ContentType} are not allowed.");
            // "video/mp4" is checked against the video limit. "VIDEO/mp4" or "image/png" is
            // checked against the general limit, because the comparison is case-sensitive.
            var maxSize = request.ContentType.StartsWith("video/") ? field.MaxAllowedFileSizeVideos : field.MaxAllowedFileSize;
            if (request.Size > maxSize)
                throw new ApiException($"The file is larger than {maxSize} bytes.");

            // The match lookup runs before the semaphore is taken, so the external call does not
            // hold up other uploads.
            var match = report.MatchId.HasValue ? await _matchdata.GetMatchAsync(report.MatchId.Value) : null;
            // Reading the maximum number and inserting the new row must happen together. Otherwise
            // two concurrent requests could both read 4 and both save 5.
            await FilenumberLock.WaitAsync(cancellationToken);
            try
            {
                // The cast to int? makes MaxAsync return null for a report with no files, so the
                // first file gets 1. If the existing numbers are 1, 2 and 5, the next one is 6.
                var filenumber = (await _context.ReportFiles.Where(p => p.ReportId == report.Id).MaxAsync(p => (int?)p.Filenumber, cancellationToken) ?? 0) + 1;
                // The "000" format pads to three digits: prefix "R", number 7 and ".jpg" give
                // "R007.jpg", while 1234 stays "1234". GetExtension keeps the leading dot.
                var filename = $"{report.Prefix}{filenumber:000}{Path.GetExtension(request.UntrustedFilename)}";
                var file = new ReportFile
                {
                    Id = Guid.NewGuid(),
                    ReportId = report.Id,
                    QuestionId = request.QuestionId,
                    FieldId = request.FieldId,
                    Filenumber = filenumber,
                    UntrustedFilename = request.UntrustedFilename,
                    Filename = match == null ? filename : $"{match.ToSimpleString()}_{filename}",
                    ContentType = request.ContentType,
                    Size = request.Size
                };
                _context.ReportFiles.Add(file);
                // Saving inside the lock lets the next waiting request's max query see this row.
                await _context.SaveChangesAsync(cancellationToken);

                return await Result<CreateNewFileSASResponse>.SuccessAsync(new CreateNewFileSASResponse
                {
                    FileId = file.Id,
                    ReportId = file.ReportId,
                    QuestionId = file.QuestionId,
                    FieldId = file.FieldId,
                    Filenumber = file.Filenumber,
                    UntrustedFilename = file.UntrustedFilename,
                    Filename = file.Filename,
                    ContentType = file.ContentType,
                    Size = file.Size,
                    UriWithSAS = _storage.GetUploadUri($"reports/{file.ReportId}/{file.Id}").ToString()
                });
            }
            finally
            {
                FilenumberLock.Release();
            }
        }
    }
}
