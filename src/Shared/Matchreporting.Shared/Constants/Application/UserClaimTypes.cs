/*
 * Claim type names for a user's identity data; each constant keys one claim, from user and club id
 * to name, email, gender and birthday.
 */
namespace Welvevex.Matchreporting.Shared.Constants.Application
{
    public static class UserClaimTypes
    {
        public const string ID = "WELVEVEX.USER.ID";
        public const string CLUBID = "WELVEVEX.USER.CLUBID";
        public const string NAME = "WELVEVEX.USER.NAME";
        public const string FIRSTNAME = "WELVEVEX.USER.FIRSTNAME";
        public const string LASTNAME = "WELVEVEX.USER.LASTNAME";
        public const string EMAIL = "WELVEVEX.USER.EMAIL";
        public const string GENDER = "WELVEVEX.USER.GENDER";
        public const string BIRTHDAY = "WELVEVEX.USER.BIRTHDAY";
    }
}
