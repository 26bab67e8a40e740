/*
 * Builds a principal that carries user claims and the administrator permission value for match
 * reporting.
 */
using System.Security.Claims;

namespace Welvevex.Matchreporting.Shared.Constants.Mock;

public class AdminMockUser
{
    public static ClaimsPrincipal Create()
    {
        // Created without an authentication type, so the identity reports IsAuthenticated as false
        // to any code that checks that flag.
        var identity = new ClaimsIdentity();
        identity.AddClaim(new Claim("WELVEVEX.USER.ID", "0"));
        identity.AddClaim(new Claim("WELVEVEX.USER.EMAIL", "it-admin@league.example"));
        identity.AddClaim(new Claim("WELVEVEX.USER.GENDER", "MALE"));
        identity.AddClaim(new Claim("WELVEVEX.USER.FIRSTNAME", "Admin"));
        identity.AddClaim(new Claim("WELVEVEX.USER.LASTNAME", "User"));
        identity.AddClaim(new Claim("WELVEVEX.USER.NAME", "Admin User"));
        identity.AddClaim(new Claim("WELVEVEX.PERMISSION.MATCHREPORTING", "MATCHREPORTING.ADMIN"));

        return new ClaimsPrincipal(identity);
    }
}
