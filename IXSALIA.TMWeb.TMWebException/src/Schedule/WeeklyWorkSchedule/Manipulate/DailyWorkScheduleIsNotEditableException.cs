/*
 * Takes no arguments and forwards just the DailyWorkScheduleIsNotEditableException tag, with no
 * message or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule.Manipulate
{
    public class DailyWorkScheduleIsNotEditableException : TMWebBaseException
    {
        public DailyWorkScheduleIsNotEditableException() : base(ExceptionType.DailyWorkScheduleIsNotEditableException)
        { }
    }
}
