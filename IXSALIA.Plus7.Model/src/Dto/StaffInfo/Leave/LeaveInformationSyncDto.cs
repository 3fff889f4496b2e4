/*
 * Bundles a staff member's leave entitlement and leave usage figures for one year.
 */
namespace IXSALIA.Plus7.Model.Dto.StaffInfo.Leave
{
    public class LeaveInformationSyncDto
    {
        public int Year { get; set; }
        public LeaveEntitlementInformationSyncDto Entitlement { get; set; }
        public LeaveUsageInformationSyncDto Usage { get; set; }
    }
}
