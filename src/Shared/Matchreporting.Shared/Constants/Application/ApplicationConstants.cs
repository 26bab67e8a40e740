/*
 * Defines the string keys under which cached data is stored and looked up. Fixed keys name whole
 * collections, and the builder methods put a report or tournament id into a path-like key, so
 * every key for one report starts with report/{id}.
 */
using System;

namespace Welvevex.Matchreporting.Application.Constants.Application
{
    public static class ApplicationConstants
    {
        public static class Cache
        {
            public const string GetAllTemplatesCacheKey = "all-templates";
            public const string GetAllReportsCacheKey = "all-reports";
            public const string GetAllExchangesKey = "all-exchanges";
            public const string GetAllDocumentsCacheKey = "all-documents";

            public const string GetClubcenterDownloadItems = "all-clubcenterdownloaditems";



            public static string GetReportCacheKey(Guid reportId) => $"report/{reportId}";

            public static string GetReportAnswersCacheKey(Guid reportId) => $"report/{reportId}/answers";

            /// <summary>
            /// Unlike the other report keys, this one ends in a slash, giving report/{id}/files/.
            /// </summary>
            public static string GetReportFilesCacheKey(Guid reportId) => $"report/{reportId}/files/";

            /// <summary>
            /// String concatenation turns a null tournamentId into just "tournament/".
            /// </summary>
            public static string GetTournamentCacheKey(string tournamentId) => "tournament/" + tournamentId;
        }
    }
}
