/*
 * Gives handlers the application's entity sets and a save method, so they query and change data
 * through this interface. As with EF Core, tracked changes are written only when SaveChangesAsync
 * runs.
 */
using Microsoft.EntityFrameworkCore;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Interfaces.Repositories;

public interface IMatchreportingContext
{
    DbSet<Template> Templates { get; }
    DbSet<TemplateSnapshot> TemplateSnapshots { get; }
    DbSet<Automation> Automations { get; }
    DbSet<Report> Reports { get; }
    DbSet<Answer> Answers { get; }
    DbSet<ReportFile> ReportFiles { get; }
    DbSet<DownloadItem> DownloadItems { get; }

    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
}
