/*
 * Leave entitlement figures for the staff info export. They use the same fields as the staff leave
 * evaluation's entitlement type but live in a separate namespace.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave
{
    public class LeaveEntitlementDto
    {
        public LeaveEntitlementDto()
        {
        }

        public double? BasicLeaveEntitlement { get; set; }

        public double AdditionalLeaveEntitlement { get; set; }

        public double InheritedLeaveEntitlement { get; set; }

        public double? TotalLeaveEntitlement { get; set; }

        public bool IsBasicLeaveEntitlementSetByUser { get; set; }
    }
}
