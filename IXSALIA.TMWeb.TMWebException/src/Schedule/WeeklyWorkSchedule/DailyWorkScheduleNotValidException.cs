/*
 * Takes no arguments and forwards only the DailyWorkScheduleNotValidException tag to the base.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class DailyWorkScheduleNotValidException : TMWebBaseException
    {
        public DailyWorkScheduleNotValidException() : base(ExceptionType.DailyWorkScheduleNotValidException)
        { }
    }
}
