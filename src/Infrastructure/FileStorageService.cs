/*
 * Stores files as blobs in the container named by ContainerName, using the "Storage" connection
 * string. It hands out short-lived upload links, uploads streams with a content type and deletes
 * blobs by name.
 */
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Sas;
using Welvevex.Matchreporting.Application.Interfaces.Services;

namespace Welvevex.Matchreporting.Infrastructure;

public class FileStorageService : IFileStorageService
{
    public const string ContainerName = "matchreporting";

    private readonly BlobContainerClient _container;

    public FileStorageService(IConfiguration configuration)
    {
        _container = new BlobContainerClient(configuration.GetConnectionString("Storage"), ContainerName);
    }

    public Uri GetUploadUri(string blobName)
    {
        // The container is created on first use. The link grants create and write rights on this
        // one blob for one hour.
        _container.CreateIfNotExists();
        return _container.GetBlobClient(blobName).GenerateSasUri(BlobSasPermissions.Create | BlobSasPermissions.Write, DateTimeOffset.UtcNow.AddHours(1));
    }

    public async Task UploadAsync(string blobName, Stream stream, string contentType)
    {
        await _container.CreateIfNotExistsAsync();
        await _container.GetBlobClient(blobName).UploadAsync(stream, new BlobUploadOptions { HttpHeaders = new BlobHttpHeaders { ContentType = contentType } });
    }

    public async Task DeleteAsync(string blobName)
    {
        // Deleting a blob that does not exist is not an error.
        await _container.GetBlobClient(blobName).DeleteIfExistsAsync();
    }
}
