/*
 * Takes no arguments and passes on only the DailyWorkScheduleTemplateNotValidException tag,
 * without a message or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class DailyWorkScheduleTemplateNotValidException : TMWebBaseException
    {
        public DailyWorkScheduleTemplateNotValidException() : base(ExceptionType.DailyWorkScheduleTemplateNotValidException)
        { }
    }
}
