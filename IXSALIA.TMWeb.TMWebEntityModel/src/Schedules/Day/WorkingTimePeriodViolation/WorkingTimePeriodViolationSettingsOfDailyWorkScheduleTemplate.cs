/*
 * Holds the flexitime and core time violation settings of one template, keyed by the template id.
 * There is no dto constructor: callers create an instance and call ImportDto, which overwrites
 * both parts in place. ToDto returns null for each disabled part.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation
{
    /// <summary>
    /// The violation settings of a daily work schedule template; they share its key.
    /// </summary>
    public class WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate
    {
        /// <summary>
        /// The key doubles as the foreign key to the template, so each template has at most one
        /// settings row.
        /// </summary>
        [Key]
        [ForeignKey(nameof(DailyWorkScheduleTemplate))]
        public long DailyWorkScheduleTemplateId { get; set; }

        public virtual DailyWorkScheduleTemplate DailyWorkScheduleTemplate { get; set; }

        public FlexitimePeriodViolationSettings FlexitimePeriodSettings { get; set; } = new FlexitimePeriodViolationSettings();

        public CoreTimePeriodViolationSettings CoreTimePeriodSettings { get; set; } = new CoreTimePeriodViolationSettings();

        /// <summary>
        /// A check missing in the dto is disabled.
        /// </summary>
        public void ImportDto(WorkingTimePeriodsViolationSettingsDto dto)
        {
            // A null dto is not accepted; a check is disabled through a null part inside the dto,
            // which makes that part's ImportDto set IsEnabled to false.
            CheckUtils.EnsureNotNull(dto);

            FlexitimePeriodSettings.ImportDto(dto.FlexitimePeriodSettings);
            CoreTimePeriodSettings.ImportDto(dto.CoreTimePeriodSettings);
        }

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
