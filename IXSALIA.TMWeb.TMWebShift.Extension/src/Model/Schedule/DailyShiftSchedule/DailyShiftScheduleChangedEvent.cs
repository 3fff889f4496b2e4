/*
 * Typed change event for daily shift schedules; both constructors pass their arguments straight to
 * the generic DtoChangedEvent base and add no state.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule
{
    public class DailyShiftScheduleChangedEvent : DtoChangedEvent<DailyShiftScheduleDto>
    {
        public DailyShiftScheduleChangedEvent(ChangedEventType changedEvent, DailyShiftScheduleDto dailyShiftSchedule)
            : base(changedEvent, dailyShiftSchedule)
        {
        }

        /// <summary>
        /// Argument order matters: the new schedule comes first and the previous one second.
        /// </summary>
        public DailyShiftScheduleChangedEvent(DailyShiftScheduleDto dailyShiftSchedule, DailyShiftScheduleDto oldDailyShiftSchedule)
            : base(dailyShiftSchedule, oldDailyShiftSchedule)
        {
        }
    }
}
