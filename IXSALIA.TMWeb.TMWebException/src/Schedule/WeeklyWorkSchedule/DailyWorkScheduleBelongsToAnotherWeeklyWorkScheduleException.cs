/*
 * Takes no arguments, so the DailyWorkScheduleBelongsToAnotherWeeklyWorkScheduleException tag is
 * its only content and neither schedule is identified.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class DailyWorkScheduleBelongsToAnotherWeeklyWorkScheduleException : TMWebBaseException
    {
        public DailyWorkScheduleBelongsToAnotherWeeklyWorkScheduleException() : base(ExceptionType.DailyWorkScheduleBelongsToAnotherWeeklyWorkScheduleException)
        { }
    }
}
