/*
 * Length limits for trimmed string input, each named after its value.
 */
namespace Welvevex.Matchreporting.Core.Constants;

public static class ValidationRuleConstants
{
    public const int TrimmedStringMaxLength_5 = 5;
    public const int TrimmedStringMaxLength_200 = 200;
    public const int TrimmedStringMaxLength_1000 = 1000;
}
