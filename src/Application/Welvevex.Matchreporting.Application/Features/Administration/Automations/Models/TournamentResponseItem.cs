/*
 * Tournament data returned by the match-data service, with value equality over all five string
 * fields.
 */
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;

public class TournamentResponseItem : IEquatable<TournamentResponseItem>
{
    public string TournamentId { get; set; }
    public string LeagueId { get; set; }
    public string League { get; set; }
    public string Season { get; set; }
    public string Name { get; set; }

    public override bool Equals(object obj)
    {
        return Equals(obj as TournamentResponseItem);
    }

    public bool Equals(TournamentResponseItem other)
    {
        // Fields are compared with string ==, which is ordinal and case-sensitive and treats two
        // nulls as equal.
        return other is not null
            && TournamentId == other.TournamentId
            && LeagueId == other.LeagueId
            && League == other.League
            && Season == other.Season
            && Name == other.Name;
    }

    public override int GetHashCode()
    {
        // Hashes the same five fields that Equals compares, so equal items hash alike in sets and
        // dictionaries.
        return HashCode.Combine(TournamentId, LeagueId, League, Season, Name);
    }

    public static bool operator ==(TournamentResponseItem left, TournamentResponseItem right)
    {
        // The default comparer handles null on either side: two nulls are equal, one null is not,
        // and otherwise Equals is called.
        return EqualityComparer<TournamentResponseItem>.Default.Equals(left, right);
    }

    public static bool operator !=(TournamentResponseItem left, TournamentResponseItem right)
    {
        return !(left == right);
    }
}
