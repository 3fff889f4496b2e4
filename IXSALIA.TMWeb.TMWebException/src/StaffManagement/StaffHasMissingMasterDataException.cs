/*
 * Reports that a staff member is missing master data. Only the exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffHasMissingMasterDataException : TMWebBaseException
    {
        public StaffHasMissingMasterDataException() : base(ExceptionType.StaffHasMissingMasterDataException) { }
    }
}
