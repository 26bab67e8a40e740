/*
 * Carries one template version returned by GetTemplateSnapshotByIdQueryHandler: the snapshot's id,
 * version, own title and mapped form, next to the parent template's title and description.
 */
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class GetTemplateSnapshotByIdResponse
    {
        /// <summary>
        /// VersionTitle is the snapshot's own title, while Title holds the parent template's title.
        /// </summary>
        public string VersionTitle { get; set; }
        public Guid TemplateId { get; set; }
        public int Version { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public FormModel Form { get; set; }
    }
}
