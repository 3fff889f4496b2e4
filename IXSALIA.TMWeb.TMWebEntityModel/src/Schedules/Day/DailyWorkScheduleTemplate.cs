/*
 * Keeps a reusable daily work schedule and converts all of its parts to and from the dto. Those
 * parts are its times, working time periods, break settings and definitions, violation settings
 * and credited-hours limits. Times are kept in ticks and turned back into TimeSpan values by
 * ToDto. ImportDto is the single place that fills the entity, and the dto constructor uses it too.
 * The lists are cleared and refilled in place, the value-like settings objects are replaced, and
 * the violation settings entity is kept once it exists.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// A daily work schedule kept as a template for new daily work schedules. It has the same
    /// settings as a daily work schedule but a table of its own.
    /// </summary>
    public class DailyWorkScheduleTemplate
    {
        public DailyWorkScheduleTemplate()
        {
        }

        /// <summary>
        /// The dto's Id is not taken over.
        /// </summary>
        public DailyWorkScheduleTemplate(DailyWorkScheduleTemplateDto dto)
        {
            // Relies on the property initializers having run before this body, because ImportDto
            // calls Clear on the lists.
            ImportDto(dto);
        }

        [Key]
        public long Id { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        public bool IsWorkingDay { get; set; }

        public bool IsEvaluatingOnNonWorkingDay { get; set; }

        /// <summary>
        /// Target working time for the day, in ticks.
        /// </summary>
        public long AllocatedTime { get; set; }

        /// <summary>
        /// Null means no credited time is given. Otherwise the value is in ticks, e.g. 8 hours as
        /// 288,000,000,000.
        /// </summary>
        public long? CreditedTimeForAbsencesAndHolidays { get; set; }

        /// <summary>
        /// Must not be null before ImportDto runs, because ImportDto clears this list instead of
        /// replacing it.
        /// </summary>
        public virtual IList<DailyWorkScheduleTemplateWorkingTimePeriodConfiguration> WorkingTimePeriodConfigurations { get; set; } = new List<DailyWorkScheduleTemplateWorkingTimePeriodConfiguration>();

        public OverallBreakSettings OverallBreakSettings { get; set; } = new OverallBreakSettings();

        public virtual IList<FixedBreakDefinition> DefinedFixedBreaks { get; set; } = new List<FixedBreakDefinition>();

        public virtual IList<FlexibleBreakDefinition> DefinedFlexibleBreaks { get; set; } = new List<FlexibleBreakDefinition>();

        public virtual IList<WorkingTimeDependingBreakDefinition> DefinedWorkingHoursDependingBreaks { get; set; } = new List<WorkingTimeDependingBreakDefinition>();

        public virtual IList<WorkingDayBreakDefinition> DefinedWorkingDayBreaks { get; set; } = new List<WorkingDayBreakDefinition>();

        /// <summary>
        /// Null until an import brings violation settings; after that it is created once and then
        /// only updated.
        /// </summary>
        public virtual WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate ViolationSettings { get; set; }

        public MaximumCreditedHoursSettings MaximumCreditedHoursSettings { get; set; } = new MaximumCreditedHoursSettings();

        /// <summary>
        /// Replaces all settings; the lists are cleared and refilled. Violation settings already
        /// present are updated in place; without settings in the dto their checks are disabled.
        /// </summary>
        public void ImportDto(DailyWorkScheduleTemplateDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
            IsWorkingDay = dto.IsWorkingDay;
            IsEvaluatingOnNonWorkingDay = dto.IsEvaluatingOnNonWorkingDay;
            AllocatedTime = dto.AllocatedTime.Ticks;
            CreditedTimeForAbsencesAndHolidays = dto.CreditedTimeForAbsencesAndHolidays?.Ticks;
            // The existing collection instance is emptied and refilled rather than replaced. A
            // null dto list leaves it empty.
            WorkingTimePeriodConfigurations.Clear();
            WorkingTimePeriodConfigurations.AddRange(dto.WorkingTimePeriods?.Select(x => new DailyWorkScheduleTemplateWorkingTimePeriodConfiguration(x)) ?? Enumerable.Empty<DailyWorkScheduleTemplateWorkingTimePeriodConfiguration>());
            // Settings objects are rebuilt from the dto rather than updated.
            OverallBreakSettings = new OverallBreakSettings(dto.OverallBreakSettings);
            DefinedFixedBreaks.Clear();
            // Each fixed break dto is converted by FixedBreakDefinition.Parse. The other break
            // lists follow the same clear-and-refill pattern.
            DefinedFixedBreaks.AddRange(dto.DefinedFixedBreaks?.Select(FixedBreakDefinition.Parse) ?? Enumerable.Empty<FixedBreakDefinition>());
            DefinedFlexibleBreaks.Clear();
            DefinedFlexibleBreaks.AddRange(dto.DefinedFlexibleBreaks?.Select(FlexibleBreakDefinition.Parse) ?? Enumerable.Empty<FlexibleBreakDefinition>());
            DefinedWorkingHoursDependingBreaks.Clear();
            DefinedWorkingHoursDependingBreaks.AddRange(dto.DefinedWorkingHoursDependingBreaks?.Select(WorkingTimeDependingBreakDefinition.Parse) ?? Enumerable.Empty<WorkingTimeDependingBreakDefinition>());
            DefinedWorkingDayBreaks.Clear();
            DefinedWorkingDayBreaks.AddRange(dto.DefinedWorkingDayBreaks?.Select(x => new WorkingDayBreakDefinition(x)) ?? Enumerable.Empty<WorkingDayBreakDefinition>());

            // Existing violation settings are updated in place, so their row and Id are kept
            // across imports.
            if (dto.ViolationSettings != null)
            {
                if (ViolationSettings == null)
                {
                    // The back-reference ties the new settings to this template.
                    ViolationSettings = new WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate { DailyWorkScheduleTemplate = this };
                }

                ViolationSettings.ImportDto(dto.ViolationSettings);
            }
            else if (ViolationSettings != null)
            {
                // Without settings in the dto the record stays, so ToDto still returns it, with
                // both checks off.
                ViolationSettings.FlexitimePeriodSettings.IsEnabled = false;
                ViolationSettings.CoreTimePeriodSettings.IsEnabled = false;
            }

            // Rebuilt after the violation settings; the dto value goes to the constructor even
            // when null.
            MaximumCreditedHoursSettings = new MaximumCreditedHoursSettings(dto.MaximumCreditedHoursSettings);
        }

        /// <summary>
        /// The Id is included, unlike in ImportDto. Null lists become empty sequences, and missing
        /// settings objects become null.
        /// </summary>
        public DailyWorkScheduleTemplateDto ToDto()
        {
            return new DailyWorkScheduleTemplateDto
            {
                Id = Id,
                Name = Name,
                IsWorkingDay = IsWorkingDay,
                IsEvaluatingOnNonWorkingDay = IsEvaluatingOnNonWorkingDay,
                AllocatedTime = AllocatedTime.ToTimeSpan(),
                CreditedTimeForAbsencesAndHolidays = CreditedTimeForAbsencesAndHolidays?.ToTimeSpan(),
                WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto((WorkingTimePeriodConfigurations ?? new List<DailyWorkScheduleTemplateWorkingTimePeriodConfiguration>()).Select(x => x.ToDto()).ToList()),
                OverallBreakSettings = OverallBreakSettings?.ToDto(),
                DefinedFixedBreaks = DefinedFixedBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<FixedBreakDefinitionDto>(),
                DefinedFlexibleBreaks = DefinedFlexibleBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<FlexibleBreakDefinitionDto>(),
                DefinedWorkingHoursDependingBreaks = DefinedWorkingHoursDependingBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>(),
                DefinedWorkingDayBreaks = DefinedWorkingDayBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<WorkingDayBreakDefinitionDto>(),
                ViolationSettings = ViolationSettings?.ToDto(),
                MaximumCreditedHoursSettings = MaximumCreditedHoursSettings?.ToDto()
            };
        }
    }
}
