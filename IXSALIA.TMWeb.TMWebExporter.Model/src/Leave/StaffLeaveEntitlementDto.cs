/*
 * Leave entitlement figures for a staff member. Basic and total may be absent, while additional
 * and inherited always hold a number, zero by default.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Leave
{
    public class StaffLeaveEntitlementDto
    {
        public double? BasicLeaveEntitlement { get; set; }

        public bool IsBasicLeaveEntitlementSetByUser { get; set; }

        public double AdditionalLeaveEntitlement { get; set; }

        public double InheritedLeaveEntitlement { get; set; }

        public double? TotalLeaveEntitlement { get; set; }
    }
}
