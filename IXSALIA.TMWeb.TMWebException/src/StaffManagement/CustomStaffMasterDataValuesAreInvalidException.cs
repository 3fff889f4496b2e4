/*
 * Reports invalid values for custom staff master data. Only the exception type is passed to the
 * base.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class CustomStaffMasterDataValuesAreInvalidException : TMWebBaseException
    {
        public CustomStaffMasterDataValuesAreInvalidException() : base(ExceptionType.CustomStaffMasterDataValuesAreInvalidException) { }
    }
}
