using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class DeleteAnswerCommand : IRequest<IResult>, ICommand
    {
        public Guid ReportId { get; set; }
        public Guid QuestionId { get; set; }
        public Guid AnswerId { get; set; }
    }

    public class DeleteAnswerCommandValidator : AbstractValidator<DeleteAnswerCommand>
    {
        public DeleteAnswerCommandValidator()
        {

        }
    }
}
