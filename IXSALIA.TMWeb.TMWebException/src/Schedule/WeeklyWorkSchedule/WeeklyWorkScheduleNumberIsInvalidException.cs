/*
 * Takes no arguments and passes only the WeeklyWorkScheduleNumberIsInvalidException tag to the
 * base constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WeeklyWorkScheduleNumberIsInvalidException : TMWebBaseException
    {
        public WeeklyWorkScheduleNumberIsInvalidException() : base(ExceptionType.WeeklyWorkScheduleNumberIsInvalidException)
        { }
    }
}
