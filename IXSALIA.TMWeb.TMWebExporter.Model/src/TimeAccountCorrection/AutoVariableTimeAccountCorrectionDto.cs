/*
 * An automatic variable time account correction for a staff member and working day. It carries
 * optional credited time and a comment, optional upper and lower balance bounds, and a definition
 * value.
 */
using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class AutoVariableTimeAccountCorrectionDto
    {
        public AutoVariableTimeAccountCorrectionDto()
        {
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan? CreditedTimes { get; set; }

        public string? Comment { get; set; }

        public TimeSpan? UpperBalanceBound { get; set; }

        public TimeSpan? LowerBalanceBound { get; set; }

        public TimeSpan DefinitionValue { get; set; }
    }
}
