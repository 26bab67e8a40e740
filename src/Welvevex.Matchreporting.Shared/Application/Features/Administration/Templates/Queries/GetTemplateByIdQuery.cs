/*
 * Loads one template by its primary key and returns its title, description, prefix and form. The
 * stored form is mapped to FormModel through AutoMapper. A missing template raises
 * NotFoundException instead of returning a failed result.
 */
using System;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Wrapper;
using AutoMapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class GetTemplateByIdQuery : IRequest<IResult<GetTemplateByIdResponse>>, IQuery
    {
        public Guid TemplateId { get; set; }
    }

    internal class GetTemplateByIdQueryHandler : IRequestHandler<GetTemplateByIdQuery, IResult<GetTemplateByIdResponse>>
    {
        private readonly IMatchreportingContext _context;
        private readonly IMapper _mapper;

        public GetTemplateByIdQueryHandler(IMatchreportingContext context, IMapper mapper)
        {
            _context = context;
            _mapper = mapper;
        }

        public async Task<IResult<GetTemplateByIdResponse>> Handle(GetTemplateByIdQuery request, CancellationToken cancellationToken)
        {
            // FindAsync looks the template up by key, and a null result turns into a
            // NotFoundException, so the code below always has a template to work with.
            var template = await _context.Templates.FindAsync(new object[] { request.TemplateId }, cancellationToken) ?? throw new NotFoundException("Template not found.");
            return await Result<GetTemplateByIdResponse>.SuccessAsync(new GetTemplateByIdResponse
            {
                TemplateId = template.Id,
                Title = template.Title,
                Description = template.Description,
                Prefix = template.Prefix,
                Form = _mapper.Map<FormModel>(template.Form)
            });
        }
    }
}
