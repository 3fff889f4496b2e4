/*
 * Turns the shift-worker flag inherited from the base settings DTO into a new staff license
 * settings entity; no other field is set.
 */
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Shift.License;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.License
{
	public class SetStaffShiftLicenseSettingsDto : BaseStaffShiftLicenseSettingsDto
	{
		public StaffLicenseSettingsEntity ToEntity()
		{
			return new StaffLicenseSettingsEntity()
			{
				IsShiftWorker = IsShiftWorker
			};
		}
	}
}
