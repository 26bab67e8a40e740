/*
 * Holds the claim type name under which a file id is stored.
 */
namespace Welvevex.Matchreporting.Shared.Constants.Application
{
    public static class FileClaimTypes
    {
        public const string FILEID = "WELVEVEX.FILE.ID";
    }
}
