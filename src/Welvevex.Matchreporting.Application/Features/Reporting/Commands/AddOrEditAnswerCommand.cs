using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class AddOrEditAnswerCommand : IRequest<IResult<AnswerResponseItem>>, ICommand
    {
        public Guid ReportId { get; set; }
        public Guid QuestionId { get; set; }
        public Guid? AnswerId { get; set; }
        public AnswerRowModel Answer { get; set; }
    }

    public class AddOrEditAnswerCommandValidator : AbstractValidator<AddOrEditAnswerCommand>
    {
        public AddOrEditAnswerCommandValidator()
        {
        }
    }
}
