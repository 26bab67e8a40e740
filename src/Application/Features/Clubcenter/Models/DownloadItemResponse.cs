/*
 * Carries the download item data that the Clubcenter handlers return through AutoMapper. It holds
 * descriptive fields, access roles, and the file metadata those handlers set.
 */
using Welvevex.Matchreporting.Core.Enums;
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Models;

public class DownloadItemResponse
{
    public Guid DownloadItemId { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Category { get; set; }
    public IEnumerable<DownloadItemAccessRole> AccessRoles { get; set; }

    public string Filename { get; set; }
    public string ContentType { get; set; }
    public long Size { get; set; }
    /// <summary>
    /// Set in UTC by the create and file-update handlers, but not by the details change.
    /// </summary>
    public DateTime LastUpdated { get; set; }
}
