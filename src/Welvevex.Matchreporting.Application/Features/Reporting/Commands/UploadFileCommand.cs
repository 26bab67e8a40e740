/*
 * Uploads one file for a field of a report. The command carries the file's metadata and a factory
 * that opens its content stream, so the stream is only opened when the handler is ready to copy
 * it. The handler first sends a CreateNewFileSASCommand through the mediator to obtain a file
 * record, writes the stream to storage under a key built from that record's report and file ids,
 * disposes the stream, and returns a descriptor built from the record.
 */
using System;
using System.IO;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Application.Interfaces.Services;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class UploadFileCommand : IRequest<IResult<FileDescriptorModel>>, ICommand
    {
        /// <summary>
        /// Kept private so only OpenStream invokes it; each call runs the factory again.
        /// </summary>
        private Func<Stream> _openStream;

        public UploadFileCommand(
            Guid reportId,
            Guid questionId,
            Guid fieldId, 
            string untrustedFilename, 
            string contentType, 
            long size, 
            Func<Stream> openStream)
        {
            ReportId = reportId;
            QuestionId = questionId;
            FieldId = fieldId;
            // Filename and content type are required; size and the stream factory are taken as
            // given.
            UntrustedFilename = untrustedFilename ?? throw new ArgumentNullException(nameof(untrustedFilename));
            ContentType = contentType ?? throw new ArgumentNullException(nameof(contentType));
            Size = size;
            _openStream = openStream;
        }

        public Guid ReportId { get; set; }

        public Guid QuestionId { get; set; }

        public Guid FieldId { get; set; }

        public string UntrustedFilename { get; set; }

        public string ContentType { get; set; }

        public long Size { get; set; }

        public Stream OpenStream() => _openStream();
    }

    internal class UploadFileCommandHandler : IRequestHandler<UploadFileCommand, IResult<FileDescriptorModel>>
    {
        private readonly IMediator _mediator;
        private readonly IFileStorageService _storage;

        public UploadFileCommandHandler(IMediator mediator, IFileStorageService storage)
        {
            _mediator = mediator;
            _storage = storage;
        }

        public async Task<IResult<FileDescriptorModel>> Handle(UploadFileCommand request, CancellationToken cancellationToken)
        {
            var file = (await _mediator.Send(new CreateNewFileSASCommand
            {
                ReportId = request.ReportId,
                QuestionId = request.QuestionId,
                FieldId = request.FieldId,
                UntrustedFilename = request.UntrustedFilename,
                ContentType = request.ContentType,
                Size = request.Size
            }, cancellationToken)).Data;
            await using (var stream = request.OpenStream())
                await _storage.UploadAsync($"reports/{file.ReportId}/{file.FileId}", stream, file.ContentType);
            return await Result<FileDescriptorModel>.SuccessAsync(new FileDescriptorModel(file.FileId, file.ContentType, file.Size, file.Filename, file.Filenumber));
        }
    }
}
