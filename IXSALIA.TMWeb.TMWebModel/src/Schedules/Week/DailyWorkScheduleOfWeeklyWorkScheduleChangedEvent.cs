/*
 * Announces a change of the given kind to a daily work schedule of a weekly work schedule, passing
 * both to the base event.
 */
namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    public class DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent : DtoChangedEvent<DailyWorkScheduleOfWeeklyWorkScheduleDto>
    {
        public DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent(ChangedEventType changedEvent, DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule) : base(changedEvent, dailyWorkSchedule)
        {
        }
    }
}
