/*
 * Works out what the current user may do with a report, and loads a report only when that allows
 * it. GetPermissionsAsync gathers the user's match roles, both from the match-data functions and
 * from the user's club being the home or away side. It then checks those roles and the user's
 * person id against the report's access list. Admins get every permission, and a draft grants
 * nobody else anything. GetReportAsync loads the report by id and tests the caller's condition
 * against these permissions.
 */
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Core.Entities;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Shared.Requests.Identity;

namespace Welvevex.Matchreporting.Application.Services;

public class ReportAccessService
{
    private readonly ICurrentUserService _currentUser;
    private readonly IMatchdataService _matchdata;

    public ReportAccessService(ICurrentUserService currentUser, IMatchdataService matchdata)
    {
        _currentUser = currentUser;
        _matchdata = matchdata;
    }

    public async Task<ReportAccessPermissions> GetPermissionsAsync(Report report)
    {
        var isAdmin = _currentUser.IsInRole(Permissions.Roles.ADMIN);
        int.TryParse(_currentUser.UserId, out var personId);
        // Without a MatchId there are no roles, so only entries that name the user's person id can
        // match.
        var roles = report.MatchId.HasValue ? await GetMatchRolesAsync(report.MatchId.Value, personId) : new List<MatchRole>();
        // A draft's access list is ignored, so before publishing only admins can view, edit or
        // review it.
        var entries = report.Status == ReportStatus.Draft
            ? new List<AccessEntry>()
            : report.AccessList.Where(p => p.PersonId == personId || (p.Role.HasValue && roles.Contains(p.Role.Value))).ToList();

        // Each policy is separate: a View entry grants only CanView, and an Edit entry does not
        // grant CanReview. Any matching entry is enough for CanView.
        return new ReportAccessPermissions
        {
            ReportId = report.Id,
            IsAdmin = isAdmin,
            CanView = isAdmin || entries.Count != 0,
            CanEdit = isAdmin || entries.Any(p => p.Access == AccessPolicy.Edit),
            CanReview = isAdmin || entries.Any(p => p.Access == AccessPolicy.Review)
        };
    }

    private async Task<List<MatchRole>> GetMatchRolesAsync(int matchId, int personId)
    {
        // All four PersonnelFunction names also exist in MatchRole, so each function parses into
        // the role of the same name.
        var roles = (await _matchdata.GetFunctionsAsync(matchId, personId)).Select(p => Enum.Parse<MatchRole>(p.ToString())).ToList();
        var match = await _matchdata.GetMatchAsync(matchId);
        // If the match is missing or the club id is not a number, only the personnel roles count.
        if (match == null || !int.TryParse(_currentUser.ClubId, out var clubId))
            return roles;

        // Example: with club id 7 and HomeTeam.Id 7, isHome is true. A null team leaves its flag
        // false.
        var isHome = match.HomeTeam?.Id == clubId;
        var isAway = match.AwayTeam?.Id == clubId;
        // Club roles depend on the user's roles. A club user gets HomeClub or AwayClub, a fan
        // representative gets the matching fan role, and a user in both roles gets both.
        if (_currentUser.IsInRole(Permissions.Roles.USER_CLUB))
        {
            if (isHome) roles.Add(MatchRole.HomeClub);
            if (isAway) roles.Add(MatchRole.AwayClub);
        }
        if (_currentUser.IsInRole(Permissions.Roles.USER_CLUB_FANREP))
        {
            if (isHome) roles.Add(MatchRole.HomeFanRepresentative);
            if (isAway) roles.Add(MatchRole.AwayFanRepresentative);
        }
        return roles;
    }
}

public static class ReportAccessExtensions
{
    /// <summary>The report with the user's permissions; NotFoundException for an unknown id, ForbiddenException without the permission needed.</summary>
    public static async Task<(Report Report, ReportAccessPermissions Permissions)> GetReportAsync(this IMatchreportingContext context, ReportAccessService access, Guid reportId, Func<ReportAccessPermissions, bool> needs, CancellationToken cancellationToken)
    {
        // FindAsync looks up the report by primary key and yields null for an unknown id, which
        // becomes a NotFoundException.
        var report = await context.Reports.FindAsync(new object[] { reportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        var permissions = await access.GetPermissionsAsync(report);
        // needs picks the permission to test, for example p => p.CanEdit. A false result throws
        // ForbiddenException with its default message.
        if (!needs(permissions))
            throw new ForbiddenException();
        return (report, permissions);
    }
}
