/*
 * Reports that no staff exist. Only the exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class NoStaffExistingException : TMWebBaseException
    {
        public NoStaffExistingException() : base(ExceptionType.NoStaffExistingException) { }
    }
}
