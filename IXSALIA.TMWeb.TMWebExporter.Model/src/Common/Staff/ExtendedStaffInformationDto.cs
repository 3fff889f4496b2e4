/*
 * Adds a staff member's custom master data values to the basic StaffInformationDto fields.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff
{
    public class ExtendedStaffInformationDto : StaffInformationDto
    {
        public ExtendedStaffInformationDto() { }
        /// <summary>
        /// Has no initialiser, so it stays null until set.
        /// </summary>
        public IEnumerable<CustomStaffMasterDataValueDto> CustomStaffMasterDataValues { get; set; }
    }
}
