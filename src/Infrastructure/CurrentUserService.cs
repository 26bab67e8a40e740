/*
 * Reads the current user's id, club id and roles from the claims of the HTTP request. Outside a
 * request, both ids are null and every role check is false.
 */
using Microsoft.AspNetCore.Http;
using Welvevex.Matchreporting.Application.Interfaces.Services;
using Welvevex.Matchreporting.Shared.Constants.Application;

namespace Welvevex.Matchreporting.Infrastructure;

public class CurrentUserService : ICurrentUserService
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public CurrentUserService(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    /// <summary>
    /// A missing claim also gives null.
    /// </summary>
    public string UserId => _httpContextAccessor.HttpContext?.User.FindFirst(UserClaimTypes.ID)?.Value;

    public string ClubId => _httpContextAccessor.HttpContext?.User.FindFirst(UserClaimTypes.CLUBID)?.Value;

    public bool IsInRole(string role) => _httpContextAccessor.HttpContext?.User.IsInRole(role) ?? false;
}
