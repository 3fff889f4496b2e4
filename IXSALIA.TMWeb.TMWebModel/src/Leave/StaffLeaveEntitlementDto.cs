using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// Yearly leave entitlement in days; basic and total may be null.
    /// </summary>
    public class StaffLeaveEntitlementDto
    {
        public StaffLeaveEntitlementDto()
        {
        }

        public StaffLeaveEntitlementDto(StaffLeaveEntitlementDto staffLeaveEntitlement)
        {
            Year = staffLeaveEntitlement.Year;
            BasicLeaveEntitlement = staffLeaveEntitlement.BasicLeaveEntitlement;
            IsBasicLeaveEntitlementSetByUser = staffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser;
            HasBasicLeaveEntitlementChanged = staffLeaveEntitlement.HasBasicLeaveEntitlementChanged;
            AdditionalLeaveEntitlement = staffLeaveEntitlement.AdditionalLeaveEntitlement;
            InheritedLeaveEntitlement = staffLeaveEntitlement.InheritedLeaveEntitlement;
            TotalLeaveEntitlement = staffLeaveEntitlement.TotalLeaveEntitlement;
        }

        public Eq3Year Year { get; set; }

        public double? BasicLeaveEntitlement { get; set; }

        public bool IsBasicLeaveEntitlementSetByUser { get; set; }

        /// <summary>
        /// Marks a basic leave entitlement that differs from the stored one; not persisted.
        /// </summary>
        public bool HasBasicLeaveEntitlementChanged { get; set; }

        public double AdditionalLeaveEntitlement { get; set; }

        /// <summary>
        /// Leave taken over from the previous year.
        /// </summary>
        public double InheritedLeaveEntitlement { get; set; }

        public double? TotalLeaveEntitlement { get; set; }
    }
}
