/*
 * Serializable import record for one daily work schedule. It holds the schedule's number and name,
 * whether the day counts as a working day, the allocated time, the working-time period and
 * violation settings, overall break settings, and four separate collections of break definitions,
 * one per break kind.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportDailyWorkScheduleDto
    {
        public ImportDailyWorkScheduleDto()
        {
        }
        
        public Int64 Number { get; set; }

        public String Name { get; set; }

        public Boolean IsWorkingDay { get; set; }

        public Boolean IsEvaluatingOnNonWorkingDay { get; set; }

        public TimeSpan AllocatedTime { get; set; }

        public WorkingTimePeriodsConfigurationsDto WorkingTimePeriods { get; set; }

        public WorkingTimePeriodsViolationSettingsDto ViolationSettings { get; set; }

        public OverallBreakSettingsDto OverallBreakSettings { get; set; }

        /// <summary>
        /// None of the nested settings or break collections has a default value, so each stays null
        /// until a caller assigns it, and readers must check for null before enumerating.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FixedBreakDefinitionDto> DefinedFixedBreaks { get; set; }

        public System.Collections.Generic.IEnumerable<FlexibleBreakDefinitionDto> DefinedFlexibleBreaks { get; set; }

        public System.Collections.Generic.IEnumerable<WorkingTimeDependingBreakDefinitionDto> DefinedWorkingHoursDependingBreaks { get; set; }

        public System.Collections.Generic.IEnumerable<WorkingDayBreakDefinitionDto> DefinedWorkingDayBreaks { get; set; }
    }
}
