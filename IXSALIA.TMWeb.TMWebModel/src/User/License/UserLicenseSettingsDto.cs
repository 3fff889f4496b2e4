/*
 * Per-user license flags for app and workflow use; ToStaffLicenseSettingsDto copies both flags
 * into a staff-level settings object for the given staff id, leaving the user id behind.
 */
using IXSALIA.TMWeb.TMWebModel.Staff.License;

namespace IXSALIA.TMWeb.TMWebModel.User.License {
    public class UserLicenseSettingsDto {
        public UserLicenseSettingsDto() { }

        public long UserId { get; set; }

        public bool IsAllowedToUseApp { get; set; }

        public bool IsAllowedToUseWorkflow { get; set; }

        public StaffLicenseSettingsDto ToStaffLicenseSettingsDto(long staffId) {
            return new StaffLicenseSettingsDto() {
                StaffId = staffId,
                IsAllowedToUseApp = this.IsAllowedToUseApp,
                IsAllowedToUseWorkflow = this.IsAllowedToUseWorkflow,
            };
        }
    }
}
