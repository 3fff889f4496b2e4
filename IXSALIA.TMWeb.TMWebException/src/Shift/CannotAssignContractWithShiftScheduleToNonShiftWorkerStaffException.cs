/*
 * Reports a refused assignment of a contract with a shift schedule to a staff member not licensed
 * as a shift worker.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    using ExceptionType = TMWebException.ExceptionType;

    public class CannotAssignContractWithShiftScheduleToNonShiftWorkerStaffException
      : TMWebBaseException
    {
        /// <summary>
        /// Both ids are placed in a fixed message, which goes to the base class with the matching
        /// exception type.
        /// </summary>
        public CannotAssignContractWithShiftScheduleToNonShiftWorkerStaffException(long contractId,
          long staffId)
          : base(ExceptionType.CannotAssignContractWithShiftScheduleToNonShiftWorkerStaffException,
            $"The contract with id {contractId} with shift schedule cannot be assigned to the staff with id {staffId} who is not licensed as shift worker.")
        {
        }
    }
}
