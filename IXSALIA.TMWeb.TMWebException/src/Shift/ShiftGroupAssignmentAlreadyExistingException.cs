/*
 * Reports a duplicate shift group assignment for the same staff member, shift schedule and start
 * date. The TimePeriod Date is written into the message through its string conversion.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebException.Shift
{
    using ExceptionType = TMWebException.ExceptionType;

    public class ShiftGroupAssignmentAlreadyExistingException : TMWebBaseException
    {
        public ShiftGroupAssignmentAlreadyExistingException(long staffId, long shiftScheduleId, Date startOfAssignment)
      : base(ExceptionType.ShiftGroupAssignmentAlreadyExistingException,
        $"an shift group assignment for staff with id {staffId}, shift schedule with id {shiftScheduleId} and start date {startOfAssignment} is already existing.")
        {

        }
    }
}
