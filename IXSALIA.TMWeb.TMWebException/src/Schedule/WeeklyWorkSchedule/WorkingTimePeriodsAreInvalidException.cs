/*
 * Takes no arguments and forwards just the WorkingTimePeriodsAreInvalidException tag, with no
 * message.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WorkingTimePeriodsAreInvalidException : TMWebBaseException
    {
        public WorkingTimePeriodsAreInvalidException() : base(ExceptionType.WorkingTimePeriodsAreInvalidException)
        { }
    }
}
