/*
 * A variable time account correction for a staff member and working day, holding the credited
 * hours and an optional comment.
 */
using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class VariableTimeAccountCorrectionDto
    {
        public VariableTimeAccountCorrectionDto()
        {
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan CreditedHours { get; set; }

        public string? Comment { get; set; }
    }
}
