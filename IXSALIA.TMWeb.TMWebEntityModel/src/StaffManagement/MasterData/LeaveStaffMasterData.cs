/*
 * Holds the leave-related flag of the staff master data and copies it to and from its DTO.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    /// <summary>
    /// Stored as a column of the owning master data row; a new section starts as not handicapped.
    /// </summary>
    [ComplexType]
    public class LeaveStaffMasterData
    {
        /// <summary>
        /// Handicapped staff get the special leave entitlement of their leave entitlement
        /// definition.
        /// </summary>
        public bool IsHandicapped { get; set; }

        public void ImportDto(LeaveStaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            IsHandicapped = dto.IsHandicapped;
        }

        public LeaveStaffMasterDataDto ToDto()
        {
            return new LeaveStaffMasterDataDto
            {
                IsHandicapped = IsHandicapped
            };
        }
    }
}
