/*
 * Takes no arguments and passes the ValidationTimeIsNotCoherentException tag, whose name differs
 * from this class name.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class ValidationTimePeriodIsNotCoherentException : TMWebBaseException
    {
        public ValidationTimePeriodIsNotCoherentException() : base(ExceptionType.ValidationTimeIsNotCoherentException)
        { }
    }
}
