// Stand-in for the league's match-data service: answers from the file that Matchdata:File names
// (stubs/Matchdata/matchdata.json, relative to the content root) instead of calling the service.
using System.Text.Json;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Features.Models;
using Welvevex.Matchreporting.Application.Features.Models.Matches;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Infrastructure;
using Welvevex.Matchreporting.Shared.Models.Matches;

namespace Welvevex.Matchreporting.Stubs.Matchdata;

public class FileMatchdataService : IMatchdataService
{
    private readonly string _path;

    public FileMatchdataService(IConfiguration configuration, IWebHostEnvironment environment)
    {
        _path = Path.Combine(environment.ContentRootPath, configuration["Matchdata:File"]);
    }

    public Task<IEnumerable<LeagueModel>> GetLeaguesAsync() => Task.FromResult<IEnumerable<LeagueModel>>(Read().Leagues);

    public Task<IEnumerable<TournamentResponseItem>> GetTournamentsAsync() => Task.FromResult<IEnumerable<TournamentResponseItem>>(Read().Tournaments);

    public Task<IEnumerable<MatchModel>> GetMatchesAsync() => Task.FromResult<IEnumerable<MatchModel>>(Read().Matches);

    public Task<MatchModel> GetMatchAsync(int matchId) => Task.FromResult<MatchModel>(Find(matchId));

    public Task<IEnumerable<PersonnelModel>> GetPersonnelAsync(int matchId) =>
        Task.FromResult<IEnumerable<PersonnelModel>>(Find(matchId)?.Personnel ?? new List<Person>());

    public Task<IEnumerable<PersonnelFunction>> GetFunctionsAsync(int matchId, int personId) =>
        Task.FromResult((Find(matchId)?.Personnel ?? new List<Person>()).Where(p => p.PersonId == personId).Select(p => p.Function));

    private Match Find(int matchId) => Read().Matches.FirstOrDefault(p => p.MatchId == matchId);

    private Data Read() => JsonSerializer.Deserialize<Data>(File.ReadAllText(_path), JsonDefaults.Options);

    private class Data
    {
        public List<LeagueModel> Leagues { get; set; } = new();
        public List<TournamentResponseItem> Tournaments { get; set; } = new();
        public List<Match> Matches { get; set; } = new();
    }

    private class Match : MatchModel
    {
        public List<Person> Personnel { get; set; } = new();
    }

    private class Person : PersonnelModel
    {
        public int PersonId { get; set; }
    }
}
