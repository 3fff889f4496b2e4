/*
 * Reports that the limit on custom staff master data definitions has been exceeded. Only the
 * exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class CustomStaffMasterDataDefinitionLimitIsExceededException : TMWebBaseException
    {
        public CustomStaffMasterDataDefinitionLimitIsExceededException() : base(ExceptionType.CustomStaffMasterDataDefinitionLimitIsExceededException) { }
    }
}
