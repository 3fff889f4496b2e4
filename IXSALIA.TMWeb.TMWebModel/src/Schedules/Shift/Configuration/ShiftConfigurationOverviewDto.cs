/*
 * Bundles the per-staff, per-day shift configuration entries with collections of schedule objects.
 * Each entry in Configuration holds nullable ids named after the item types of the other lists,
 * from shift schedules down to daily work schedules, and those lists carry objects of the matching
 * types.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;
using Itenso.TimePeriod;

#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.Configuration
{
    public class ShiftConfigurationOverviewDto
    {
        /// <summary>
        /// Gets or sets the shift configuration.
        /// </summary>
        /// <value>
        /// The shift configuration.
        /// </value>
        public IEnumerable<ShiftConfigurationOfSingleStaffAndWorkingDayDto> Configuration { get; set; }

        /// <summary>
        /// None of these collections has an initializer, so each is null unless the producer sets
        /// it.
        /// </summary>
        public IEnumerable<CalculationShiftScheduleDto> ShiftSchedules { get; set; }

        public IEnumerable<CalculationShiftGroupDto> ShiftGroups { get; set; }
        public IEnumerable<CalculationShiftSequenceDefinitionDto> ShiftSequenceDefinitions { get; set; }
        public IEnumerable<CalculationShiftSequenceDefinitionSettingsDto> ShiftSequenceDefinitionSettings { get; set; }
        public IEnumerable<CalculationDailyShiftScheduleDto> DailyShiftSchedules { get; set; }
        public IEnumerable<DailyWorkScheduleOfShiftScheduleDto> DailyWorkSchedules { get; set; }
    }
}
