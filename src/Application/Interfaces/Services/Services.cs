/*
 * Contracts for outside services: league, tournament, match and personnel data, the current user's
 * id, club id and roles, and blob storage that gives upload URIs, uploads streams and deletes
 * blobs by name.
 */
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Shared.Models.Matches;

namespace Welvevex.Matchreporting.Application.Interfaces.Services;

/// <summary>
/// The league's match-data service.
/// </summary>
public interface IMatchdataService
{
    Task<IEnumerable<LeagueModel>> GetLeaguesAsync();
    Task<IEnumerable<TournamentResponseItem>> GetTournamentsAsync();
    Task<IEnumerable<MatchModel>> GetMatchesAsync();
    Task<MatchModel> GetMatchAsync(int matchId);
    Task<IEnumerable<PersonnelModel>> GetPersonnelAsync(int matchId);
    /// <summary>
    /// Gives a person's functions in a match. ReportAccessService turns each function into the
    /// MatchRole of the same name.
    /// </summary>
    Task<IEnumerable<PersonnelFunction>> GetFunctionsAsync(int matchId, int personId);
}

public interface ICurrentUserService
{
    string UserId { get; }
    string ClubId { get; }
    bool IsInRole(string role);
}

public interface IFileStorageService
{
    Uri GetUploadUri(string blobName);
    Task UploadAsync(string blobName, Stream stream, string contentType);
    Task DeleteAsync(string blobName);
}
