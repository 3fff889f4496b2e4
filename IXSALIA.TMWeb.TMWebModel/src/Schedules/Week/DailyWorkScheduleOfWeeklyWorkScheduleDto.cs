using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    /// <summary>
    ///     This Dto represents a working schedule for a day of a weekly work schedule. The time span started at will never be a negative time.
    ///     Instead it will represent a relative starting time to the normal day start (midnight). A day will have 24 hours.
    ///     One can imagine that if the relative started negative the time span of a whole day would be at most 24 hours.
    /// </summary>
    public class DailyWorkScheduleOfWeeklyWorkScheduleDto: DailyWorkScheduleDto
    {
        /// <summary>
        ///     Constructor of this class.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto()
        {
        }

        /// <summary>
        /// Takes the template's data through the base constructor. WeeklyWorkScheduleId stays 0
        /// until the caller sets it.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto(DailyWorkScheduleTemplateDto dto) :base(dto)
        {
            
        }

        /// <summary>
        ///     WeeklyWorkScheduleId of schedule.
        /// </summary>
        public long WeeklyWorkScheduleId { get; set; }
    }
}
