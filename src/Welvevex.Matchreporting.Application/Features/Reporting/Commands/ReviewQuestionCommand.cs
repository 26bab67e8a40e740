using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Queries;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class ReviewQuestionCommand : IRequest<IResult<ReviewRowResponse>>, ICommand
    {
        public Guid ReportId { get; set; }
        public Guid QuestionId { get; set; }
        public Guid AnswerId { get; set; }
        public ReviewModel Review { get; set; }
    }

    public class ReviewQuestionCommandValidator : AbstractValidator<ReviewQuestionCommand>
    {
        public ReviewQuestionCommandValidator()
        {
            RuleFor(x => x.Review).NotEmpty();
        }
    }
}
