/*
 * Reports that the staff member is already assigned to a user. Only the exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffAlreadyAssignedToUserException : TMWebBaseException
    {
        public StaffAlreadyAssignedToUserException() : base(ExceptionType.StaffAlreadyAssignedToUserException) { }
    }
}
