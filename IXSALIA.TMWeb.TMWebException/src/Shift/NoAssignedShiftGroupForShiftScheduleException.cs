/*
 * Reports that a staff member has an assigned shift schedule but no shift group for it. The
 * message names the staff id and the schedule id.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    using ExceptionType = TMWebException.ExceptionType;

    public class NoAssignedShiftGroupForShiftScheduleException
      : TMWebBaseException
    {
        public NoAssignedShiftGroupForShiftScheduleException(long staffId, long shiftScheduleId)
          : base(ExceptionType.NoAssignedShiftGroupForShiftScheduleException,
            $"The staff with id {staffId} has no assigned shift group for an assigned shift schedule with id {shiftScheduleId}.")
        {
        }
    }
}
