/*
 * Reports that a staff member has a shift group assignment for an assigned shift schedule, but
 * that assignment is invalid. Both ids go into the message.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    using ExceptionType = TMWebException.ExceptionType;

    public class InvalidAssignedShiftGroupForShiftScheduleException : TMWebBaseException
    {
        public InvalidAssignedShiftGroupForShiftScheduleException(long staffId, long shiftScheduleId)
      : base(ExceptionType.InvalidAssignedShiftGroupForShiftScheduleException,
        $"The staff with id {staffId} has an assigned shift group for an assigned shift schedule with id {shiftScheduleId}, but it is invalid.")
        {
        }
    }
}
