/*
 * EF Core context for the application's entities. Forms, answer data and reviews are stored as
 * JSON text written with JsonDefaults, so their polymorphic fields, field sets and predicates come
 * back as the same classes. Access lists and data shares are owned collections kept in JSON
 * columns. DateTime values are read back marked as UTC.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Infrastructure;

public class MatchreportingContext : DbContext, IMatchreportingContext
{
    public MatchreportingContext(DbContextOptions<MatchreportingContext> options) : base(options)
    {
    }

    public DbSet<Template> Templates => Set<Template>();
    public DbSet<TemplateSnapshot> TemplateSnapshots => Set<TemplateSnapshot>();
    public DbSet<Automation> Automations => Set<Automation>();
    public DbSet<Report> Reports => Set<Report>();
    public DbSet<Answer> Answers => Set<Answer>();
    public DbSet<ReportFile> ReportFiles => Set<ReportFile>();
    public DbSet<DownloadItem> DownloadItems => Set<DownloadItem>();

    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        configurationBuilder.Properties<DateTime>().HaveConversion<UtcConverter>();
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Template>(b =>
        {
            Json(b.Property(p => p.Form));
            // Deleting a template also deletes its snapshots.
            b.HasMany(p => p.Snapshots).WithOne().HasForeignKey(p => p.TemplateId).OnDelete(DeleteBehavior.Cascade);
        });
        modelBuilder.Entity<TemplateSnapshot>(b =>
        {
            // Example: version 3 of template X is the row keyed (X, 3). GetSnapshotAsync passes
            // the key parts to FindAsync in this same order.
            b.HasKey(p => new { p.TemplateId, p.Version });
            Json(b.Property(p => p.Form));
        });
        modelBuilder.Entity<Automation>(b =>
        {
            // Owned collections get no table of their own; they live in a JSON column of the
            // owner's row.
            b.OwnsMany(p => p.AccessList, o => o.ToJson());
            b.OwnsMany(p => p.DataShares, o => o.ToJson());
        });
        modelBuilder.Entity<Report>(b =>
        {
            Json(b.Property(p => p.Form));
            b.OwnsMany(p => p.AccessList, o => o.ToJson());
            b.OwnsMany(p => p.DataShares, o => o.ToJson());
        });
        modelBuilder.Entity<Answer>(b =>
        {
            Json(b.Property(p => p.Data));
            Json(b.Property(p => p.Review));
        });
    }

    /// <summary>
    /// Writes the value as JSON text and reads it back with the same options, so the "$type"
    /// discriminator picks the concrete class.
    /// </summary>
    private static void Json<T>(PropertyBuilder<T> property) =>
        property.HasConversion(
            v => JsonSerializer.Serialize(v, JsonDefaults.Options),
            v => JsonSerializer.Deserialize<T>(v, JsonDefaults.Options));

    /// <summary>SQLite keeps no kind: the dates it gives back are UTC, as they were stored.</summary>
    private class UtcConverter : ValueConverter<DateTime, DateTime>
    {
        /// <summary>
        /// Writing leaves the value as it is. Reading only sets Kind to Utc and does not shift the
        /// time, so 14:00 stays 14:00.
        /// </summary>
        public UtcConverter() : base(v => v, v => DateTime.SpecifyKind(v, DateTimeKind.Utc))
        {
        }
    }
}
