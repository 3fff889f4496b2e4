/*
 * A fixed time account correction for a staff member and working day, holding a fixed balance
 * value and an optional comment.
 */
using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class FixedTimeAccountCorrectionDto
    {
        public FixedTimeAccountCorrectionDto()
        {
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan FixedBalance { get; set; }

        public string? Comment { get; set; }
    }
}
