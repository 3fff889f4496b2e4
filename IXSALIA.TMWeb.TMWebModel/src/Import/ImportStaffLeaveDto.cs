/*
 * Import record of one staff member's leave figures for one year, keyed by staff number. The basic
 * entitlement is nullable, and a separate flag records whether the user set it.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    public class ImportStaffLeaveDto
    {
        public ImportStaffLeaveDto()
        {
        }

        public Int64 StaffNumber { get; set; }

        public Eq3Year Year { get; set; }

        public Double? BasicLeaveEntitlement { get; set; }

        public Boolean IsBasicLeaveEntitlementSetByUser { get; set; }

        public Double AdditionalLeaveEntitlement { get; set; }

        public Double PaidOffLeave { get; set; }

        public Double ExpiredLeave { get; set; }

        public Double TakenOverLeave { get; set; }
    }
}
