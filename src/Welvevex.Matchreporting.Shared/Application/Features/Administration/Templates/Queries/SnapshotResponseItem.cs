/*
 * Describes one snapshot in a listing by its template id, version number and title.
 */
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class SnapshotResponseItem
    {
        public Guid TemplateId { get; set; }
        public int Version { get; set; }

        public string Title { get; set; }
    }
}
