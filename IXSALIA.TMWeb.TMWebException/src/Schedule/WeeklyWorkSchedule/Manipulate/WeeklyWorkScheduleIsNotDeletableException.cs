/*
 * Carries only the WeeklyWorkScheduleIsNotDeletableException tag and does not record which
 * schedule is concerned.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule.Manipulate
{
    public class WeeklyWorkScheduleIsNotDeletableException : TMWebBaseException
    {
        public WeeklyWorkScheduleIsNotDeletableException() : base(ExceptionType.WeeklyWorkScheduleIsNotDeletableException)
        { }
    }
}
