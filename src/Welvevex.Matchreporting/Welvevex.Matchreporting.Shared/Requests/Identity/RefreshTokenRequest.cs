/*
 * Carries a token and its refresh token together as one object.
 */
namespace Welvevex.Matchreporting.Application.Requests.Identity;

public class RefreshTokenRequest
{
    public string Token { get; set; } = default!;
    public string RefreshToken { get; set; } = default!;
}
