using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift
{
    /// <summary>
    /// Dto holding all relevant informations needed to
    /// calculate a shift plan in case calculation parameters are given.
    /// </summary>
    public class ShiftCalculationDtos
    {
        /// <summary>
        /// A list of shift schedules.
        /// </summary>
        public IEnumerable<CalculationShiftScheduleDto> ShiftSchedules { get; set; }

        /// <summary>
        /// A list of shift groups.
        /// </summary>
        public IEnumerable<CalculationShiftGroupDto> ShiftGroups { get; set; }

        /// <summary>
        /// A list of shift sequence definitions.
        /// </summary>
        public IEnumerable<CalculationShiftSequenceDefinitionDto> ShiftSequenceDefinitions { get; set; }

        /// <summary>
        /// A list of shift sequence definition settings.
        /// </summary>
        public IEnumerable<CalculationShiftSequenceDefinitionSettingsDto> ShiftSequenceDefinitionSettings { get; set; }

        /// <summary>
        /// A list of daily shift schedules.
        /// </summary>
        public IEnumerable<CalculationDailyShiftScheduleDto> DailyShiftSchedules { get; set; }

        /// <summary>
        /// A list of daily work schedules.
        /// </summary>
        public IEnumerable<DailyWorkScheduleOfShiftScheduleDto> DailyWorkSchedules { get; set; }
    }
}
