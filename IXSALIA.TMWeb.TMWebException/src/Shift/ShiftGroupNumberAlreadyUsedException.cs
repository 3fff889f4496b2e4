/*
 * The number is printed before the schedule id, the reverse of the argument order, so (5, 3) gives
 * 'number 3 is already used ... with id 5'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftGroupNumberAlreadyUsedException : TMWebBaseException
    {
        public ShiftGroupNumberAlreadyUsedException(long shiftScheduleId, long number)
            : base(ExceptionType.ShiftGroupNumberAlreadyUsedException, string.Format("number {0} is already used for shift group in shift schedule with id {1}", number, shiftScheduleId))
        { }
    }
}
