/*
 * A premium correction for a staff member and working day: a time value and the premium definition
 * it belongs to. The definition may be null.
 */
using System;

using IXSALIA.TMWeb.TMWebExporter.Model.Premium;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class PremiumTimeAccountCorrectionDto
    {
        public PremiumTimeAccountCorrectionDto()
        {
        }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan Value { get; set; }

        public BasicPremiumDefinitionDto? PremiumDefinition { get; set; }
    }
}
