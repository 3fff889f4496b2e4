/*
 * Takes no arguments and forwards only the WeeklyWorkScheduleNameIsInvalidException tag to the
 * base.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WeeklyWorkScheduleNameIsInvalidException : TMWebBaseException
    {
        public WeeklyWorkScheduleNameIsInvalidException() : base(ExceptionType.WeeklyWorkScheduleNameIsInvalidException)
        { }
    }
}
