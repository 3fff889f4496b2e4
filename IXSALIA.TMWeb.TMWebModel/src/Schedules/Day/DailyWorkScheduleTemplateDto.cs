/*
 * Carries the settings of a daily work schedule template, the source that
 * DailyWorkScheduleDto.ImportDailyWorkScheduleTemplateDto copies from. That import reads the name,
 * the day flags, both times, the working time periods and the four break lists. It does not read
 * Id, OverallBreakSettings, ViolationSettings or MaximumCreditedHoursSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day
{
    public class DailyWorkScheduleTemplateDto
    {
        public long Id { get; set; }
        /// <summary>
        /// Defaults to an empty string, unlike DailyWorkScheduleDto.Name, which stays null until it
        /// is set or imported.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        public bool IsWorkingDay { get; set; }
        public bool IsEvaluatingOnNonWorkingDay { get; set; }
        public TimeSpan? CreditedTimeForAbsencesAndHolidays { get; set; }
        public WorkingTimePeriodsConfigurationsDto WorkingTimePeriods { get; set; } = new WorkingTimePeriodsConfigurationsDto();
        public TimeSpan AllocatedTime { get; set; } = TimeSpan.FromHours(8);
        /// <summary>
        /// Has no initializer here, so it is null unless set, while DailyWorkScheduleDto starts
        /// with a new instance.
        /// </summary>
        public OverallBreakSettingsDto OverallBreakSettings { get; set; }
        public IEnumerable<FixedBreakDefinitionDto> DefinedFixedBreaks { get; set; } = Enumerable.Empty<FixedBreakDefinitionDto>();
        public IEnumerable<FlexibleBreakDefinitionDto> DefinedFlexibleBreaks { get; set; } = Enumerable.Empty<FlexibleBreakDefinitionDto>();
        public IEnumerable<WorkingTimeDependingBreakDefinitionDto> DefinedWorkingHoursDependingBreaks { get; set; } = Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>();
        public IEnumerable<WorkingDayBreakDefinitionDto> DefinedWorkingDayBreaks { get; set; } = Enumerable.Empty<WorkingDayBreakDefinitionDto>();
        public WorkingTimePeriod.Violation.WorkingTimePeriodsViolationSettingsDto ViolationSettings { get; set; }
        public MaximumCreditedHoursSettingsDto MaximumCreditedHoursSettings { get; set; }
    }
}
