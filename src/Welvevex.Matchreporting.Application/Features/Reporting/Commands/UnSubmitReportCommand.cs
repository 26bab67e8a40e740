using System;
using FluentValidation;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Commands
{
    public class UnSubmitReportCommand : IRequest<IResult<Guid>>, ICommand
    {
        public Guid ReportId { get; set; }
    }
}
