/*
 * Reports that the staff limit has been reached. Only the exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffLimitReachedException : TMWebBaseException
    {
        public StaffLimitReachedException() : base(ExceptionType.StaffLimitReachedException) { }
    }
}
