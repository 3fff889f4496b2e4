/*
 * Holds one daily work schedule as a mutable data object, built either empty or from a
 * DailyWorkScheduleTemplateDto. The template constructor hands straight to
 * ImportDailyWorkScheduleTemplateDto, which rejects a null template through
 * CheckUtils.EnsureNotNull and then copies the template's fields one by one. The import leaves Id,
 * OverallBreakSettings, ViolationSettings, MaximumCreditedHoursSettings, IsEditable and
 * IsDeletable untouched, so after the template constructor those keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day
{
    public class DailyWorkScheduleDto
    {
        public DailyWorkScheduleDto() { }

        public DailyWorkScheduleDto(DailyWorkScheduleTemplateDto dto)
        {
            ImportDailyWorkScheduleTemplateDto(dto);
        }

        //Daily Work Schedule
        public long Id { get; set; } = 0;
        public string Name { get; set; }
        public bool IsWorkingDay { get; set; }
        public bool IsEvaluatingOnNonWorkingDay { get; set; }
        public TimeSpan? CreditedTimeForAbsencesAndHolidays { get; set; }

        public WorkingTimePeriodsConfigurationsDto WorkingTimePeriods { get; set; } = new WorkingTimePeriodsConfigurationsDto();
        public WorkingTimePeriodsViolationSettingsDto ViolationSettings { get; set; }

        //Breaks        
        public TimeSpan AllocatedTime { get; set; } = TimeSpan.FromHours(8);
        public OverallBreakSettingsDto OverallBreakSettings { get; set; } = new OverallBreakSettingsDto();
        public IEnumerable<FixedBreakDefinitionDto> DefinedFixedBreaks { get; set; } = Enumerable.Empty<FixedBreakDefinitionDto>();
        public IEnumerable<FlexibleBreakDefinitionDto> DefinedFlexibleBreaks { get; set; } = Enumerable.Empty<FlexibleBreakDefinitionDto>();
        public IEnumerable<WorkingTimeDependingBreakDefinitionDto> DefinedWorkingHoursDependingBreaks { get; set; } = Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>();
        public IEnumerable<WorkingDayBreakDefinitionDto> DefinedWorkingDayBreaks { get; set; } = Enumerable.Empty<WorkingDayBreakDefinitionDto>();

        //Overtime
        public MaximumCreditedHoursSettingsDto MaximumCreditedHoursSettings { get; set; }

        /// <summary>
        /// Both flags start false, and the import never sets them, so callers must set them
        /// explicitly.
        /// </summary>
        public bool IsEditable { get; set; } = false;
        public bool IsDeletable { get; set; } = false;

        /// <summary>
        /// Can also be called on an existing instance, where it overwrites only the fields assigned
        /// below and keeps all others.
        /// </summary>
        public void ImportDailyWorkScheduleTemplateDto(DailyWorkScheduleTemplateDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;

            IsWorkingDay = dto.IsWorkingDay;
            IsEvaluatingOnNonWorkingDay = dto.IsEvaluatingOnNonWorkingDay;

            AllocatedTime = dto.AllocatedTime;
            CreditedTimeForAbsencesAndHolidays = dto.CreditedTimeForAbsencesAndHolidays;

            // Assigns references, not copies, so this instance and the template share the same
            // periods object and break sequences, and a change made through either is seen by
            // both.
            WorkingTimePeriods = dto.WorkingTimePeriods;

            DefinedFixedBreaks = dto.DefinedFixedBreaks;
            DefinedFlexibleBreaks = dto.DefinedFlexibleBreaks;
            DefinedWorkingHoursDependingBreaks = dto.DefinedWorkingHoursDependingBreaks;
            DefinedWorkingDayBreaks = dto.DefinedWorkingDayBreaks;
        }
    }
}
