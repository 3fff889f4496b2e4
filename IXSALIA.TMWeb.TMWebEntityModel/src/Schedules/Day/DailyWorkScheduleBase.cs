/*
 * Converts a daily work schedule between its stored entity form and DailyWorkScheduleDto.
 * Durations are kept as long tick counts and turned back into TimeSpan values on export. On
 * import, the working time period and break lists are cleared and refilled in place, and the
 * settings objects are replaced. The DTO constructor runs ImportDto, so a new entity takes its
 * values from the DTO. Id is never set by an import.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    [Table("DailyWorkSchedule")]
    public abstract class DailyWorkScheduleBase
    {
        /// <summary>
        /// The initializer gives ImportDto a list it can clear and refill without a null check.
        /// </summary>
        public virtual IList<DailyWorkScheduleWorkingTimePeriodConfiguration> WorkingTimePeriodConfigurations { get; set; } = new List<DailyWorkScheduleWorkingTimePeriodConfiguration>();

        /// <summary>
        /// Stored under the column name Break rather than the property name.
        /// </summary>
        [Column("Break")]
        public OverallBreakSettings OverallBreakSettings { get; set; } = new OverallBreakSettings();

        public virtual IList<FixedBreakDefinition> DefinedFixedBreaks { get; set; } = new List<FixedBreakDefinition>();
        public virtual IList<FlexibleBreakDefinition> DefinedFlexibleBreaks { get; set; } = new List<FlexibleBreakDefinition>();
        public virtual IList<WorkingTimeDependingBreakDefinition> DefinedWorkingHoursDependingBreaks { get; set; } = new List<WorkingTimeDependingBreakDefinition>();
        public virtual IList<WorkingDayBreakDefinition> DefinedWorkingDayBreaks { get; set; } = new List<WorkingDayBreakDefinition>();

        /// <summary>
        /// Starts out disabled; each ImportDto replaces it with an instance built from the DTO.
        /// </summary>
        public MaximumCreditedHoursSettings MaximumCreditedHoursSettings { get; set; } = new MaximumCreditedHoursSettings
        {
            IsEnabled = false
        };

        protected DailyWorkScheduleBase()
        {
        }

        /// <summary>
        /// Id keeps its default here because ImportDto does not copy it.
        /// </summary>
        protected DailyWorkScheduleBase(DailyWorkScheduleDto dailyWorkSchedule)
        {
            ImportDto(dailyWorkSchedule);
        }

        [Key]
        public long Id { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        public bool IsWorkingDay { get; set; }

        public bool IsEvaluatingOnNonWorkingDay { get; set; }

        /// <summary>
        /// Holds TimeSpan ticks; for example, 8 hours is stored as 288,000,000,000.
        /// </summary>
        public long AllocatedTime { get; set; }

        /// <summary>
        /// Null means no credited time is set, and null passes through both conversions unchanged.
        /// </summary>
        public long? CreditedTimeForAbsencesAndHolidays { get; set; }

        public WorkingTimePeriodViolationSettingsOfDailyWorkSchedule ViolationSettings { get; set; }

        public DailyWorkScheduleDto ToDailyWorkScheduleDto()
        {
            // Each break list that is null maps to an empty sequence, so the DTO never carries a
            // null break list. ViolationSettings and MaximumCreditedHoursSettings pass on null as
            // null.
            DailyWorkScheduleDto result = new DailyWorkScheduleDto
            {
                Id = Id,
                Name = Name,
                IsWorkingDay = IsWorkingDay,
                IsEvaluatingOnNonWorkingDay = IsEvaluatingOnNonWorkingDay,
                AllocatedTime = AllocatedTime.ToTimeSpan(),
                CreditedTimeForAbsencesAndHolidays = CreditedTimeForAbsencesAndHolidays?.ToTimeSpan(),
                WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto(WorkingTimePeriodConfigurations.Select(x => x.ToDto()).ToList()),
                OverallBreakSettings = OverallBreakSettings.ToDto(),
                DefinedFixedBreaks = this.DefinedFixedBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<FixedBreakDefinitionDto>(),
                DefinedFlexibleBreaks = this.DefinedFlexibleBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<FlexibleBreakDefinitionDto>(),
                DefinedWorkingHoursDependingBreaks = this.DefinedWorkingHoursDependingBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>(),
                DefinedWorkingDayBreaks = this.DefinedWorkingDayBreaks?.Select(b => b.ToDto()).ToList() ?? Enumerable.Empty<WorkingDayBreakDefinitionDto>(),
                ViolationSettings = ViolationSettings?.ToDto(),
                MaximumCreditedHoursSettings = this.MaximumCreditedHoursSettings?.ToDto()
            };

            return result;
        }

        public void ImportDto(DailyWorkScheduleDto dto)
        {
            Name = dto.Name;
            IsWorkingDay = dto.IsWorkingDay;
            IsEvaluatingOnNonWorkingDay = dto.IsEvaluatingOnNonWorkingDay;
            // Stores the TimeSpan as ticks, which mirrors the ToTimeSpan call in
            // ToDailyWorkScheduleDto.
            AllocatedTime = dto.AllocatedTime.Ticks;
            CreditedTimeForAbsencesAndHolidays = dto.CreditedTimeForAbsencesAndHolidays?.Ticks;
            // Clearing first makes the import replace the DTO's periods rather than merge with
            // them, while keeping the same list instance.
            WorkingTimePeriodConfigurations.Clear();
            if (dto.WorkingTimePeriods != null)
            {
                WorkingTimePeriodConfigurations.AddRange(dto.WorkingTimePeriods.Select(x => new DailyWorkScheduleWorkingTimePeriodConfiguration(x)));
            }

            OverallBreakSettings = new OverallBreakSettings(dto.OverallBreakSettings);
            DefinedFixedBreaks.Clear();
            // A null DTO list leaves this list empty. The same clear-then-add pattern repeats for
            // each break kind below.
            DefinedFixedBreaks.AddRange(dto.DefinedFixedBreaks?.Select(FixedBreakDefinition.Parse) ?? Enumerable.Empty<FixedBreakDefinition>());
            DefinedFlexibleBreaks.Clear();
            DefinedFlexibleBreaks.AddRange(dto.DefinedFlexibleBreaks?.Select(FlexibleBreakDefinition.Parse) ?? Enumerable.Empty<FlexibleBreakDefinition>());
            DefinedWorkingHoursDependingBreaks.Clear();
            DefinedWorkingHoursDependingBreaks.AddRange(dto.DefinedWorkingHoursDependingBreaks?.Select(WorkingTimeDependingBreakDefinition.Parse) ?? Enumerable.Empty<WorkingTimeDependingBreakDefinition>());
            DefinedWorkingDayBreaks.Clear();
            DefinedWorkingDayBreaks.AddRange(dto.DefinedWorkingDayBreaks?.Select(x => new WorkingDayBreakDefinition(x)) ?? Enumerable.Empty<WorkingDayBreakDefinition>());
            // Existing violation settings are updated in place rather than recreated. They are
            // created from the DTO, with this schedule passed in, only the first time.
            if (dto.ViolationSettings != null)
            {
                if (ViolationSettings == null)
                {
                    ViolationSettings = WorkingTimePeriodViolationSettingsOfDailyWorkSchedule.FromDto(dto.ViolationSettings, this);
                }
                else
                {
                    ViolationSettings.ImportDto(dto.ViolationSettings);
                }
            }
            else if (ViolationSettings != null)
            {
                // When the DTO has no violation settings, the existing object is kept, but its
                // flexitime and core time checks are both switched off.
                ViolationSettings.FlexitimePeriodSettings.IsEnabled = false;
                ViolationSettings.CoreTimePeriodSettings.IsEnabled = false;
            }

            // Always replaced with a new instance, even though the other settings are updated in
            // place.
            MaximumCreditedHoursSettings = new MaximumCreditedHoursSettings(dto.MaximumCreditedHoursSettings);
        }
    }
}
