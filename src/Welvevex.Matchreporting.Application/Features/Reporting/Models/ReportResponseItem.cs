/*
 * Response shape for one report: its id, title, description, optional UTC due date and status,
 * with no behaviour of its own.
 */
using Welvevex.Matchreporting.Core.Enums;
using System;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models
{
    public class ReportResponseItem
    {
        public Guid ReportId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime? DueDateUTC { get; set; }
        public ReportStatus Status { get; set; }
    }
}
