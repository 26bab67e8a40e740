/*
 * A template holds a form and its snapshots. Each snapshot keeps one version's title, description,
 * prefix and form, keyed by TemplateId and Version, and is deleted along with its template.
 */
#nullable disable
using Welvevex.Matchreporting.Forms;

namespace Welvevex.Matchreporting.Core.Entities;

public class Template
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Prefix { get; set; }
    public Form Form { get; set; }
    public List<TemplateSnapshot> Snapshots { get; set; } = new();
}

public class TemplateSnapshot
{
    public Guid TemplateId { get; set; }
    public int Version { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Prefix { get; set; }
    public Form Form { get; set; }
}
