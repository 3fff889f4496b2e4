/*
 * Carries a shift schedule's id, number, name and description as plain settable properties, with
 * no behaviour.
 */
namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift
{
    public class MinimalShiftScheduleDto
    {
        public MinimalShiftScheduleDto()
        {
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public long Number { get; set; }
    }
}
