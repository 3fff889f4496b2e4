/*
 * Reads and edits per-staff license settings asynchronously. The edit takes the whole
 * StaffLicenseSettingsDto without a separate staff id, unlike the read, which is keyed by staffId.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Staff.License;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement {
    public interface IStaffLicenseCore  {
        // Receive
        Task<StaffLicenseSettingsDto> GetStaffLicenseSettingsAsync(long staffId, CancellationToken cancellationToken = default);

        // Edit
        Task<StaffLicenseSettingsDto> EditStaffLicenseSettingsAsync(StaffLicenseSettingsDto staffLicenseSettings, CancellationToken cancellationToken = default);
    }
}
