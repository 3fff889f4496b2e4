using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Shift.License;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement
{
    /// <summary>
    /// The license-relevant settings of a staff member, stored as columns of the staff row.
    /// </summary>
    [ComplexType]
    public class StaffLicenseSettingsEntity
    {
        public bool IsShiftWorker { get; set; }

        public GetStaffShiftLicenseSettingsDto ToDto(long staffId)
        {
            return new GetStaffShiftLicenseSettingsDto
            {
                StaffId = staffId,
                IsShiftWorker = IsShiftWorker
            };
        }
    }
}
