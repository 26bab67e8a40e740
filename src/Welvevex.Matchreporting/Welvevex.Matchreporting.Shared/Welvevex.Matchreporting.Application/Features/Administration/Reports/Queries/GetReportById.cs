using AutoMapper;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {
    public class GetReportByIdQuery : IQuery<IResult<GetReportByIdResponse>> {
        public Guid ReportId { get; set; }
    }
}
