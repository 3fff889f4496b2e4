/*
 * Converts between a WorkingTimePeriodsConfigurationDto and a row of three
 * WorkingTimePeriodDefinition values tied to a template by DailyWorkScheduleId. The dto
 * constructor and ToDto reverse each other. A null dto, or a null period inside it, becomes a
 * definition with null Start and End, and ToDto turns that back into a null period.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// One set of booking, flexitime and core time period of a daily work schedule template.
    /// </summary>
    public class DailyWorkScheduleTemplateWorkingTimePeriodConfiguration
    {
        public DailyWorkScheduleTemplateWorkingTimePeriodConfiguration()
        {
        }

        public DailyWorkScheduleTemplateWorkingTimePeriodConfiguration(WorkingTimePeriodsConfigurationDto dto)
        {
            // A definition is built even for a null dto, so none of the three properties is null
            // after this constructor.
            BookingTimePeriod = new WorkingTimePeriodDefinition(dto?.BookingTimePeriod);
            FlexitimePeriod = new WorkingTimePeriodDefinition(dto?.FlexitimePeriod);
            CoreTimePeriod = new WorkingTimePeriodDefinition(dto?.CoreTimePeriod);
        }

        [Key]
        public long Id { get; set; }

        public long DailyWorkScheduleId { get; set; }

        /// <summary>
        /// Ties the template navigation to DailyWorkScheduleId, so that column holds the template's
        /// key.
        /// </summary>
        [ForeignKey(nameof(DailyWorkScheduleId))]
        public virtual DailyWorkScheduleTemplate DailyWorkScheduleTemplate { get; set; }

        public WorkingTimePeriodDefinition BookingTimePeriod { get; set; } = new WorkingTimePeriodDefinition();

        public WorkingTimePeriodDefinition FlexitimePeriod { get; set; } = new WorkingTimePeriodDefinition();

        public WorkingTimePeriodDefinition CoreTimePeriod { get; set; } = new WorkingTimePeriodDefinition();

        /// <summary>
        /// The null-conditional calls cover a property set to null from outside; an empty
        /// definition yields a null period, not one with empty times.
        /// </summary>
        public WorkingTimePeriodsConfigurationDto ToDto()
        {
            return new WorkingTimePeriodsConfigurationDto
            {
                BookingTimePeriod = BookingTimePeriod?.ToDto(),
                FlexitimePeriod = FlexitimePeriod?.ToDto(),
                CoreTimePeriod = CoreTimePeriod?.ToDto()
            };
        }
    }
}
