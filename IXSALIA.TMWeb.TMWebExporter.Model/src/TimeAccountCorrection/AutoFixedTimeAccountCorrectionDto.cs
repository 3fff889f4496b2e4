/*
 * An automatic fixed time account correction for a staff member and working day. It carries
 * optional credited time, a comment and an upper balance bound, plus a required definition value.
 */
using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class AutoFixedTimeAccountCorrectionDto
    {
        public AutoFixedTimeAccountCorrectionDto()
        {
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan? CreditedTimes { get; set; }

        public string? Comment { get; set; }

        public TimeSpan? UpperBalanceBound { get; set; }

        public TimeSpan DefinitionValue { get; set; }
    }
}
