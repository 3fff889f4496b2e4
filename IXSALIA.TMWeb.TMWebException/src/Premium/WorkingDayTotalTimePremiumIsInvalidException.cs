/*
 * Takes no arguments and forwards only the WorkingDayTotalTimePremiumIsInvalidException tag,
 * without a message or error parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class WorkingDayTotalTimePremiumIsInvalidException : TMWebBaseException
    {
        public WorkingDayTotalTimePremiumIsInvalidException() : base(ExceptionType.WorkingDayTotalTimePremiumIsInvalidException)
        { }
    }
}
