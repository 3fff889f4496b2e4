/*
 * Passes no message to the base; instead Message is overridden to always return the fixed text
 * 'start and end do not fit in a day'.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class ValidationTimePeriodStartAndEndDoNotFitInADayException : TMWebBaseException
    {
        public ValidationTimePeriodStartAndEndDoNotFitInADayException()
            : base(ExceptionType.ValidationTimePeriodStartAndEndDoNotFitInADayException)
        { }

        public override string Message {
            get { return "start and end do not fit in a day"; }
        }
    }
}
