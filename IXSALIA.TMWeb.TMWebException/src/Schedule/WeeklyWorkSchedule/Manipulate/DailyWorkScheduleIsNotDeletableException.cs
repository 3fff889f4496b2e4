/*
 * Takes no arguments, so only the DailyWorkScheduleIsNotDeletableException tag reaches the base
 * constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule.Manipulate
{
    public class DailyWorkScheduleIsNotDeletableException : TMWebBaseException
    {
        public DailyWorkScheduleIsNotDeletableException() : base(ExceptionType.DailyWorkScheduleIsNotDeletableException)
        { }
    }
}
