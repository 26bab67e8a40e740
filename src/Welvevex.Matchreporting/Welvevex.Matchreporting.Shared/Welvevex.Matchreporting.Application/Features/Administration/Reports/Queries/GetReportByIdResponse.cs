/*
 * Carries the single-report view returned by GetReportById, including the linked match, the mapped
 * form, access entries and described data shares.
 */
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Features.Models;
using System;
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries {
    public class GetReportByIdResponse {
        /// <summary>
        /// Both collections start empty, so the handler can add data shares without a null check. A
        /// report with nothing to list is returned with empty lists rather than null.
        /// </summary>
        public GetReportByIdResponse() {
            AccessList = new List<AccessResponseItem>();
            DataShares = new List<DataShareResponseItem>();
        }

        public Guid ReportId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Prefix { get; set; }

        public int PublishDaysBeforeDueDate { get; set; }

        public TimeSpan? SyncDueDateFromMatchWithOffset { get; set; }

        public DateTime? DueDateUTC { get; set; }

        public bool AutoSubmit { get; set; }

        public Core.Enums.ReportStatus Status { get; set; }

        /// <summary>
        /// Left null when the report has no MatchId.
        /// </summary>
        public MatchModel Match { get; set; }

        public FormModel Form { get; set; }

        public ICollection<AccessResponseItem> AccessList { get; set; }

        public ICollection<DataShareResponseItem> DataShares { get; set; }
    }
}
