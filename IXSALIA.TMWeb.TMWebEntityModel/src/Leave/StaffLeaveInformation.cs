using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebEntityModel.Leave
{
    /// <summary>
    /// Leave entitlement and usage of a staff member in one year; one row per staff member and
    /// year (see TMWebEntities).
    /// </summary>
    public class StaffLeaveInformation
    {
        public StaffLeaveInformation()
        {
            StaffLeaveEntitlement = new StaffLeaveEntitlement();
            StaffLeaveUsage = new StaffLeaveUsage();
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public int Year { get; set; }

        public bool IsValid { get; set; }

        public StaffLeaveEntitlement StaffLeaveEntitlement { get; set; }

        public StaffLeaveUsage StaffLeaveUsage { get; set; }

        public StaffLeaveInformationDto ToDto()
        {
            return new StaffLeaveInformationDto
            {
                StaffId = StaffId,
                Year = Year.ToYear(),
                IsValid = IsValid,
                StaffLeaveEntitlement = (StaffLeaveEntitlement ?? new StaffLeaveEntitlement()).ToDto(Year),
                StaffLeaveUsage = (StaffLeaveUsage ?? new StaffLeaveUsage()).ToDto()
            };
        }

        /// <summary>
        /// Takes the values of the year; staff member and year stay as they are, and so does a part
        /// the dto leaves empty.
        /// </summary>
        public void ImportDto(StaffLeaveInformationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            IsValid = dto.IsValid;
            StaffLeaveEntitlement = dto.StaffLeaveEntitlement == null ? StaffLeaveEntitlement : new StaffLeaveEntitlement(dto.StaffLeaveEntitlement);
            StaffLeaveUsage = dto.StaffLeaveUsage == null ? StaffLeaveUsage : new StaffLeaveUsage(dto.StaffLeaveUsage);
        }
    }
}
