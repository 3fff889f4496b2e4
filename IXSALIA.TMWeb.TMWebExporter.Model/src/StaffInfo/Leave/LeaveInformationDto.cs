/*
 * Leave data for one year in the staff info export, pairing optional usage and entitlement
 * figures. The Year member uses the Eq3Year type.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave
{
    public class LeaveInformationDto
    {
        public LeaveInformationDto()
        {
        }

        public Eq3Year Year { get; set; }

        public LeaveUsageDto? StaffLeaveUsage { get; set; }

        public LeaveEntitlementDto? StaffLeaveEntitlement { get; set; }
    }
}
