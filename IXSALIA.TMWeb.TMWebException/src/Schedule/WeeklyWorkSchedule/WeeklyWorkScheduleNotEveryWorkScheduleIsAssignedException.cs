/*
 * Takes no arguments and forwards only the
 * WeeklyWorkScheduleNotEveryWorkScheduleIsAssignedException tag, identifying no schedule or
 * weekday.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WeeklyWorkScheduleNotEveryWorkScheduleIsAssignedException : TMWebBaseException
    {
        public WeeklyWorkScheduleNotEveryWorkScheduleIsAssignedException()
            : base(ExceptionType.WeeklyWorkScheduleNotEveryWorkScheduleIsAssignedException)
        { }
    }
}
