/*
 * Describes a downloadable file: title, category, stored filename, content type, size, last
 * update, and the access roles it lists.
 */
#nullable disable
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Core.Entities;

public class DownloadItem
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Category { get; set; }
    public List<DownloadItemAccessRole> AccessRoles { get; set; } = new();
    public string Filename { get; set; }
    public string ContentType { get; set; }
    public long Size { get; set; }
    public DateTime LastUpdated { get; set; }
}
