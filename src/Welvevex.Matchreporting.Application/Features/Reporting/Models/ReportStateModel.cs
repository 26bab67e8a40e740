/*
 * Holds a report's id and status, whether it is valid, and the ids of any questions found invalid.
 */
using System;
using System.Collections.Generic;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models
{
    public class ReportStateModel
    {
        public Guid ReportId { get; set; }
        public ReportStatus Status { get; set; }
        public bool IsValid { get; set; }
        public IEnumerable<Guid> InvalidQuestions { get; set; }
    }
}
