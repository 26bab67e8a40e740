/*
 * Lists the languages the application offers, each pairing a display name with a culture code;
 * only German for Austria is registered.
 */
namespace Welvevex.Matchreporting.Application.Constants.Localization
{
    public class LanguageCode
    {
        public string DisplayName { get; set; }
        public string Code { get; set; }
    }
    public static class LocalizationConstants
    {

        public static readonly LanguageCode[] SupportedLanguages =
        {
            new ()
            {
                Code = "de-AT",
                DisplayName = "Deutsch"
            }
        };
    }
}
