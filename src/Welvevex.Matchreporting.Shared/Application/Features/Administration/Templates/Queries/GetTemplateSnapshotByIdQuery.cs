/*
 * Returns one version of a template by combining two records. The title and description come from
 * the template itself. The version number, version title and form come from the snapshot found by
 * template id and version. The template is looked up first, so an unknown template id fails with
 * NotFoundException before any snapshot lookup.
 */
using System;
using Welvevex.Matchreporting.Application.Services;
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
    public class GetTemplateSnapshotByIdQuery : IRequest<IResult<GetTemplateSnapshotByIdResponse>>, IQuery
    {
        /// <summary>
        /// TemplateId and Version together identify the snapshot; the template id also selects the
        /// parent template.
        /// </summary>
        public Guid TemplateId { get; set; }
        public int Version { get; set; }
    }

    internal class GetTemplateSnapshotByIdQueryHandler : IRequestHandler<GetTemplateSnapshotByIdQuery, IResult<GetTemplateSnapshotByIdResponse>>
    {
        private readonly IMatchreportingContext _context;
        private readonly IMapper _mapper;

        public GetTemplateSnapshotByIdQueryHandler(IMatchreportingContext context, IMapper mapper)
        {
            _context = context;
            _mapper = mapper;
        }

        public async Task<IResult<GetTemplateSnapshotByIdResponse>> Handle(GetTemplateSnapshotByIdQuery request, CancellationToken cancellationToken)
        {
            // Looking the template up first means a bad template id is reported as "Template not
            // found." rather than surfacing from the snapshot lookup.
            var template = await _context.Templates.FindAsync(new object[] { request.TemplateId }, cancellationToken) ?? throw new NotFoundException("Template not found.");
            var snapshot = await _context.GetSnapshotAsync(request.TemplateId, request.Version, cancellationToken);
            // Template-level fields come from the current template record, while Version,
            // VersionTitle and Form come from the snapshot, so Title and Description show the
            // template as it is now, not as it was at that version.
            return await Result<GetTemplateSnapshotByIdResponse>.SuccessAsync(new GetTemplateSnapshotByIdResponse
            {
                TemplateId = snapshot.TemplateId,
                Version = snapshot.Version,
                VersionTitle = snapshot.Title,
                Title = template.Title,
                Description = template.Description,
                Form = _mapper.Map<FormModel>(snapshot.Form)
            });
        }
    }
}
