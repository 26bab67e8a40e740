using System;
using System.IO;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class UploadFileCommand : IRequest<IResult<FileDescriptorModel>>, ICommand
    {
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
}
