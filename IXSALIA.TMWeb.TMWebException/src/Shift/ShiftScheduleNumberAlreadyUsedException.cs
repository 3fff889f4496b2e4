/*
 * Puts the duplicate number into its message, so 20 yields 'number 20 is already used for shift
 * schedules'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftScheduleNumberAlreadyUsedException : TMWebBaseException
    {
        public ShiftScheduleNumberAlreadyUsedException(long number)
            : base(ExceptionType.ShiftScheduleNumberAlreadyUsedException, string.Format("number {0} is already used for shift schedules", number))
        { }
    }
}
