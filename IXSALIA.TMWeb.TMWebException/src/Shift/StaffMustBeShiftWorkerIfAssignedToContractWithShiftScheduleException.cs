/*
 * Builds the message from the staff id by string interpolation at construction, so id 14 yields
 * 'The staff with id 14 must be licensed as shift worker if ...'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException : TMWebBaseException
    {
        public StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException(long staffId)
            : base(ExceptionType.StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException, 
                $"The staff with id {staffId} must be licensed as shift worker if he/she is assigned to any contract with a shift schedule.")
        { }
    }
}
