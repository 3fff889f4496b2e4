using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// Leave entitlement and usage of one staff member in one year. A new instance starts with
    /// empty entitlement and usage.
    /// </summary>
    public class StaffLeaveInformationDto
    {
        public StaffLeaveInformationDto()
        {
            StaffLeaveEntitlement = new StaffLeaveEntitlementDto();
            StaffLeaveUsage = new StaffLeaveUsageDto();
        }

        /// <summary>
        /// Copies entitlement and usage too, so changing the copy leaves the original as it is.
        /// </summary>
        public StaffLeaveInformationDto(StaffLeaveInformationDto staffLeaveInformation)
        {
            StaffId = staffLeaveInformation.StaffId;
            Year = staffLeaveInformation.Year;
            IsValid = staffLeaveInformation.IsValid;
            StaffLeaveEntitlement = staffLeaveInformation.StaffLeaveEntitlement == null ? null : new StaffLeaveEntitlementDto(staffLeaveInformation.StaffLeaveEntitlement);
            StaffLeaveUsage = staffLeaveInformation.StaffLeaveUsage == null ? null : new StaffLeaveUsageDto(staffLeaveInformation.StaffLeaveUsage);
        }

        public long StaffId { get; set; }

        public Eq3Year Year { get; set; }

        public bool IsValid { get; set; }

        public StaffLeaveEntitlementDto StaffLeaveEntitlement { get; set; }

        public StaffLeaveUsageDto StaffLeaveUsage { get; set; }
    }
}
