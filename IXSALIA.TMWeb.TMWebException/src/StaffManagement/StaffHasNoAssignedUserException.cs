/*
 * Reports that the staff member with the given id has no assigned user. The id goes into the
 * message.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffHasNoAssignedUserException : TMWebBaseException
    {
        public StaffHasNoAssignedUserException(long staffId) : base(ExceptionType.StaffHasNoAssignedUserException, $"staff with id {staffId} has no assigned user") { }
    }
}
