/*
 * Groups the flexitime and core time violation settings of one daily work schedule under that
 * schedule's own key. Both parts start as disabled settings objects. ImportDto fills them and is
 * called by both the dto constructor and FromDto. Each part's ImportDto sets IsEnabled from
 * whether its own sub-dto is null, and ToDto returns null for a part that is disabled.
 */
using System.ComponentModel.DataAnnotations;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation
{
    /// <summary>
    /// The violation settings of a daily work schedule; they share its key and are deleted with
    /// it.
    /// </summary>
    public class WorkingTimePeriodViolationSettingsOfDailyWorkSchedule
    {
        public WorkingTimePeriodViolationSettingsOfDailyWorkSchedule()
        {
        }

        /// <summary>
        /// Without a dto both checks are disabled.
        /// </summary>
        public WorkingTimePeriodViolationSettingsOfDailyWorkSchedule(WorkingTimePeriodsViolationSettingsDto dto)
        {
            // Unlike ImportDto, this constructor accepts null and then keeps the initial, disabled
            // parts.
            if (dto != null)
            {
                ImportDto(dto);
            }
        }

        /// <summary>
        /// The key is the schedule id itself, so a schedule has at most one settings row.
        /// </summary>
        [Key]
        public long DailyWorkScheduleId { get; set; }

        public virtual DailyWorkScheduleBase DailyWorkSchedule { get; set; }

        public FlexitimePeriodViolationSettings FlexitimePeriodSettings { get; set; } = new FlexitimePeriodViolationSettings();

        public CoreTimePeriodViolationSettings CoreTimePeriodSettings { get; set; } = new CoreTimePeriodViolationSettings();

        /// <summary>
        /// FromDto sets only the navigation, not DailyWorkScheduleId.
        /// </summary>
        public static WorkingTimePeriodViolationSettingsOfDailyWorkSchedule FromDto(WorkingTimePeriodsViolationSettingsDto dto, DailyWorkScheduleBase dailyWorkSchedule)
        {
            var settings = new WorkingTimePeriodViolationSettingsOfDailyWorkSchedule
            {
                DailyWorkSchedule = dailyWorkSchedule
            };
            // The dto is passed on unchecked, so a null dto reaches CheckUtils.EnsureNotNull
            // instead of giving disabled settings.
            settings.ImportDto(dto);

            return settings;
        }

        /// <summary>
        /// A check missing in the dto is disabled.
        /// </summary>
        public void ImportDto(WorkingTimePeriodsViolationSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // The parts are updated in place, so they must not be null; the property initializers
            // provide them.
            FlexitimePeriodSettings.ImportDto(dto.FlexitimePeriodSettings);
            CoreTimePeriodSettings.ImportDto(dto.CoreTimePeriodSettings);
        }

        /// <summary>
        /// The null-conditional calls cover parts replaced by null from outside; a disabled part
        /// gives null.
        /// </summary>
        public WorkingTimePeriodsViolationSettingsDto ToDto()
        {
            return new WorkingTimePeriodsViolationSettingsDto
            {
                FlexitimePeriodSettings = FlexitimePeriodSettings?.ToDto(),
                CoreTimePeriodSettings = CoreTimePeriodSettings?.ToDto()
            };
        }
    }
}
