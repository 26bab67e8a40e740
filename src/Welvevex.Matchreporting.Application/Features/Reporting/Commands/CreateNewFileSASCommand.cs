using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class CreateNewFileSASCommand : IRequest<IResult<CreateNewFileSASResponse>>, ICommand
    {
        public Guid ReportId { get; set; }
        
        public Guid QuestionId { get; set; }
        
        public Guid FieldId { get; set; }
        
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
            RuleFor(p => p.UntrustedFilename).Matches(@"[\w_\-]+\.[a-z]+$");
            RuleFor(p => p.ContentType).NotEmpty();
        }
    }
}
