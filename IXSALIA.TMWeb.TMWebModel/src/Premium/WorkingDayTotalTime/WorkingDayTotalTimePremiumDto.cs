/*
 * Holds a working day total time premium of a regulation as plain settable data;
 * PremiumRegulationCore checks its Configurations before saving it and copies it between
 * regulations.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime
{
    /// <summary>
    /// A working day total time premium of a premium regulation.
    /// </summary>
    public class WorkingDayTotalTimePremiumDto
    {
        public long Id { get; set; }

        public long PremiumDefinitionId { get; set; }

        public bool AreHolidayPremiumsReducing { get; set; }

        public bool IsConsideredInTimeAccount { get; set; }

        public bool IsConsideringCreditedAbsenceHours { get; set; }

        /// <summary>
        /// Starts empty, not null, so a fresh instance passes the null check in
        /// IsWorkingDayTotalTimePremiumValid.
        /// </summary>
        public IEnumerable<WorkingDayTotalTimePremiumConfigurationDto> Configurations { get; set; } = Enumerable.Empty<WorkingDayTotalTimePremiumConfigurationDto>();
    }
}
