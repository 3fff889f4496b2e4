/*
 * Reports that the staff number is already taken. Only the exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffNumberAlreadyTakenException : TMWebBaseException
    {
        public StaffNumberAlreadyTakenException() : base(ExceptionType.StaffNumberAlreadyTakenException) { }
    }
}
