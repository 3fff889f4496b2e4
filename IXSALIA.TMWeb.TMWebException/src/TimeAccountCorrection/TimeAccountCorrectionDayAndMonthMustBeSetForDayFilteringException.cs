/*
 * Reports that day and month must both be set to filter time account corrections by day. Only the
 * exception type is passed.
 */
namespace IXSALIA.TMWeb.TMWebException.TimeAccountCorrection
{
    using ExceptionType = TMWebException.ExceptionType;

    public class TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException : TMWebBaseException
    {
        public TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException() : base(ExceptionType.TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException) { }
    }
}
