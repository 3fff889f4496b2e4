/*
 * Holds one year's leave entitlement inside the owning leave information row. A DTO fills it, and
 * ToDto turns it back into one. Because the complex type stores no year of its own, the caller
 * supplies the year when it is read back.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebEntityModel.Leave
{
    /// <summary>
    /// The leave days a staff member is entitled to in a year, stored as columns of the leave
    /// information. Null values are not yet calculated.
    /// </summary>
    [ComplexType]
    public class StaffLeaveEntitlement
    {
        public StaffLeaveEntitlement()
        {
        }

        public StaffLeaveEntitlement(StaffLeaveEntitlementDto dto)
        {
            // A null DTO leaves an all-default entitlement: basic and total are null (not yet
            // calculated), both flags are false, and the additional and inherited amounts are 0.
            if (dto == null)
            {
                return;
            }

            BasicLeaveEntitlement = dto.BasicLeaveEntitlement;
            IsBasicLeaveEntitlementSetByUser = dto.IsBasicLeaveEntitlementSetByUser;
            HasBasicLeaveEntitlementChanged = dto.HasBasicLeaveEntitlementChanged;
            AdditionalLeaveEntitlement = dto.AdditionalLeaveEntitlement;
            InheritedLeaveEntitlement = dto.InheritedLeaveEntitlement;
            TotalLeaveEntitlement = dto.TotalLeaveEntitlement;
        }

        public double? BasicLeaveEntitlement { get; set; }

        public bool IsBasicLeaveEntitlementSetByUser { get; set; }

        public bool HasBasicLeaveEntitlementChanged { get; set; }

        /// <summary>
        /// Unlike basic and total, this and the inherited amount are not nullable, so a missing
        /// value reads as 0 rather than as not calculated.
        /// </summary>
        public double AdditionalLeaveEntitlement { get; set; }

        public double InheritedLeaveEntitlement { get; set; }

        public double? TotalLeaveEntitlement { get; set; }

        /// <summary>
        /// StaffLeaveInformation passes its own Year here, which becomes the DTO's year.
        /// </summary>
        public StaffLeaveEntitlementDto ToDto(int year)
        {
            return new StaffLeaveEntitlementDto
            {
                Year = year.ToYear(),
                BasicLeaveEntitlement = BasicLeaveEntitlement,
                IsBasicLeaveEntitlementSetByUser = IsBasicLeaveEntitlementSetByUser,
                HasBasicLeaveEntitlementChanged = HasBasicLeaveEntitlementChanged,
                AdditionalLeaveEntitlement = AdditionalLeaveEntitlement,
                InheritedLeaveEntitlement = InheritedLeaveEntitlement,
                TotalLeaveEntitlement = TotalLeaveEntitlement
            };
        }
    }
}
