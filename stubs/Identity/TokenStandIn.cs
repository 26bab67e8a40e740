// Stand-in for the league's identity provider: in the Development environment only, POST api/identity/token
// signs with Jwt:Key a token for the claims posted as { userId, clubId, name, email, roles[] },
// and for AdminMockUser.Create() when the body is empty.
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Welvevex.Matchreporting.Application.Constants.Permission;
using Welvevex.Matchreporting.Infrastructure;
using Welvevex.Matchreporting.Shared.Constants.Application;
using Welvevex.Matchreporting.Shared.Constants.Mock;

namespace Welvevex.Matchreporting.Stubs.Identity;

public static class TokenStandIn
{
    public record TokenRequest(string UserId, string ClubId, string Name, string Email, string[] Roles);

    public static void MapTokenStandIn(this WebApplication app)
    {
        app.MapPost("api/identity/token", async (HttpRequest request, IConfiguration configuration) =>
        {
            var body = await new StreamReader(request.Body).ReadToEndAsync();
            var identity = string.IsNullOrWhiteSpace(body) ? (ClaimsIdentity)AdminMockUser.Create().Identity : ToIdentity(JsonSerializer.Deserialize<TokenRequest>(body, JsonDefaults.Options));
            var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Subject = identity,
                Expires = DateTime.UtcNow.AddHours(8),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"])), SecurityAlgorithms.HmacSha256)
            });
            return Results.Ok(new { token });
        }).AllowAnonymous();
    }

    private static ClaimsIdentity ToIdentity(TokenRequest request)
    {
        var identity = new ClaimsIdentity();
        foreach (var (type, value) in new[] { (UserClaimTypes.ID, request.UserId), (UserClaimTypes.CLUBID, request.ClubId), (UserClaimTypes.NAME, request.Name), (UserClaimTypes.EMAIL, request.Email) })
        {
            if (value != null)
                identity.AddClaim(new Claim(type, value));
        }
        foreach (var role in request.Roles ?? Array.Empty<string>())
            identity.AddClaim(new Claim(Permissions.PERMISSION_TYPE, role));
        return identity;
    }
}
