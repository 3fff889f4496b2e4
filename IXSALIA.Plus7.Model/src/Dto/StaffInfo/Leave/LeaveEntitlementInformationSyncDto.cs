namespace IXSALIA.Plus7.Model.Dto.StaffInfo.Leave
{
    /// <summary>
    /// Represents the DTO containing leave entitlement information.
    /// </summary>
    public class LeaveEntitlementInformationSyncDto
    {
        /// <summary>
        ///     The basic leave entitlement can only be null if the leave is not being calculated.
        /// </summary>
        public double? BasicLeaveEntitlement { get; set; }
        /// <summary>
        /// Distinguishes a basic entitlement entered by hand from a computed one.
        /// </summary>
        public bool IsBasicLeaveEntitlementSetByUser { get; set; }

        /// <summary>
        /// Fractional days are allowed, so these values are double.
        /// </summary>
        public double AdditionalLeaveEntitlement { get; set; }
        public double InheritedLeaveEntitlement { get; set; }
        
        /// <summary>
        ///     The totael leave entitlement can only be null if the leave is not being calculated.
        /// </summary>
        public double? TotalLeaveEntitlement { get; set; }
    }
}
