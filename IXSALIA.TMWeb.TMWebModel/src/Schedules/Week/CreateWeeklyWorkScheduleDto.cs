/*
 * Holds the number, name and description entered for a new weekly work schedule and turns them
 * into a full weekly work schedule.
 */
namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    public class CreateWeeklyWorkScheduleDto
    {
        public CreateWeeklyWorkScheduleDto()
        {
        }

        public long Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The result has its id at the default zero, no daily work schedules assigned, and a new
        /// validity period with a relative start of zero.
        /// </summary>
        public WeeklyWorkScheduleDto ToWeeklyWorkScheduleDto()
        {
            return new WeeklyWorkScheduleDto
            {
                Number = this.Number,
                Name = this.Name,
                Description = this.Description,
                ValidityPeriodPerWeekday = new ValidityPeriodPerWeekdayDto(),
            };
        }
    }
}
