/*
 * Leave record for one staff member and year: staff details, a validity flag, and optional
 * entitlement and usage figures, as listed by the staff leave export parameters.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Leave
{
    public class StaffLeaveInformationDto
    {
        public ExtendedStaffInformationDto? Staff { get; set; }

        public Eq3Year Year { get; set; }

        public bool IsValid { get; set; }

        public StaffLeaveEntitlementDto? StaffLeaveEntitlement { get; set; }

        public StaffLeaveUsageDto? StaffLeaveUsage { get; set; }
    }
}
