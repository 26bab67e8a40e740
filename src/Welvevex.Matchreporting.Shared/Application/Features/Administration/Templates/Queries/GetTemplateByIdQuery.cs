using System;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class GetTemplateByIdQuery : IRequest<IResult<GetTemplateByIdResponse>>, IQuery
    {
        public Guid TemplateId { get; set; }
    }
}
