/*
 * Pairs a staff id with a shift-worker flag; the derived type adds no members of its own.
 */
namespace IXSALIA.TMWeb.TMWebModel.Shift.License
{
    public abstract class BaseStaffShiftLicenseSettingsDto
    {
        public long StaffId { get; set; }
        public bool IsShiftWorker { get; set; }
    }

    public class GetStaffShiftLicenseSettingsDto : BaseStaffShiftLicenseSettingsDto
    {
    }
}
