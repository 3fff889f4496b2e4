/*
 * Describes which schedule settings apply to one staff member on one working day. Every
 * schedule-related id is nullable, so any of them may be absent, while the configured start and
 * end are always present.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;
using Itenso.TimePeriod;

#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.Configuration
{
    public class ShiftConfigurationOfSingleStaffAndWorkingDayDto
    {
        public long StaffId { get; set; }
        public Date WorkingDay { get; set; }

        public WorkingDayValidityType WorkingDayValidity { get; set; }

        public long? ShiftScheduleId { get; set; }
        public long? ShiftGroupId { get; set; }
        public long? ShiftSequenceDefinitionId { get; set; }
        public long? DailyShiftScheduleId { get; set; }
        public long? DailyWorkScheduleId { get; set; }
        /// <summary>
        /// Full DateTime values, unlike WorkingDay, which is a Date, so the configured span carries
        /// times of day.
        /// </summary>
        public DateTime ConfiguredStartOfWorkingDay { get; set; }
        public DateTime ConfiguredEndOfWorkingDay { get; set; }
    }
}
