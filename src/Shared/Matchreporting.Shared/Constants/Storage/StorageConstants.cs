/*
 * Key names for values kept in local client storage, such as the auth and refresh tokens, plus one
 * server-side preference key.
 */
namespace Welvevex.Matchreporting.Application.Constants.Storage
{
    public static class StorageConstants
    {
        public static class Local
        {
            public static string Preference = "clientPreference";
            public static string AuthToken = "authToken";
            public static string RefreshToken = "refreshToken";
            public static string UserImageURL = "userImageURL";
        }

        public static class Server
        {
            public static string Preference = "serverPreference";
        }
    }
}
