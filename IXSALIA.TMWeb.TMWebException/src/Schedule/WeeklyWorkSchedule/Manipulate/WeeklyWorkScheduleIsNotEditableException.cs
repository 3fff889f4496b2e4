/*
 * Takes no arguments, so the WeeklyWorkScheduleIsNotEditableException tag is the only data it
 * hands on.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule.Manipulate
{
    public class WeeklyWorkScheduleIsNotEditableException : TMWebBaseException
    {
        public WeeklyWorkScheduleIsNotEditableException() : base(ExceptionType.WeeklyWorkScheduleIsNotEditableException)
        { }
    }
}
