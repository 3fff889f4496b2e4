/*
 * Formats the schedule id and then the group id, in argument order, so (4, 9) reads 'the shift
 * schedule with id 4 does not contain the shift group with id 9'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftScheduleDoesNotContainShiftGroupException : TMWebBaseException
    {
        public ShiftScheduleDoesNotContainShiftGroupException(long shiftScheduleId, long shiftGroupId)
            : base(ExceptionType.ShiftScheduleDoesNotContainShiftGroupException, string.Format("the shift schedule with id {0} does not contain the shift group with id {1}", shiftScheduleId, shiftGroupId))
        { }
    }
}
