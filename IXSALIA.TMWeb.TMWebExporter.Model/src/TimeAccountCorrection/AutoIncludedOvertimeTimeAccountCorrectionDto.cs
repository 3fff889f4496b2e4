/*
 * An automatic included overtime correction for a staff member and working day, with optional
 * credited time and a comment; it has no bounds and no definition value.
 */
using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class AutoIncludedOvertimeTimeAccountCorrectionDto
    {
        public AutoIncludedOvertimeTimeAccountCorrectionDto()
        {
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan? CreditedTimes { get; set; }

        public string? Comment { get; set; }
    }
}
