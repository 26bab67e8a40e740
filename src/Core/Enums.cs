/*
 * Shared enumerations. In JSON they travel by name through the string enum converter that
 * JsonDefaults adds.
 */
namespace Welvevex.Matchreporting.Core.Enums;

public enum AccessPolicy { View, Edit, Review }

public enum MatchRole { Referee, AssistantReferee, FourthOfficial, MatchObserver, HomeClub, AwayClub, HomeFanRepresentative, AwayFanRepresentative }

/// <summary>
/// Each name here must stay a MatchRole name, because ReportAccessService parses one into the
/// other; rename members in both enums together.
/// </summary>
public enum PersonnelFunction { Referee, AssistantReferee, FourthOfficial, MatchObserver }

public enum ReportStatus { Draft, Published, Submitted, Closed }

public enum AnswerStatus { Unanswered, Valid, Invalid }

public enum RatingScore { Negative, Neutral, Positive }

public enum TargetMatch { HomeTeam, AwayTeam }

public enum MatchStatus { Scheduled, Running, Finished, Cancelled }

public enum TournamentStatus { Planned, Running, Finished }

/// <summary>
/// The roles USER, USER_MATCHOBSERVER, USER_CLUB and USER_CLUB_FANREP of Permissions.Roles.
/// </summary>
public enum DownloadItemAccessRole { User, MatchObserver, Club, FanRepresentative }
