/*
 * Request data that sets, for one user id, whether that user may use the app.
 */
using IXSALIA.TMWeb.TMWebModel.User.UserRight;

namespace IXSALIA.TMWeb.TMWebModel.User.App {
    public class EditUserAppSettingsDto {
        public EditUserAppSettingsDto() { }

        public long UserId { get; set; }

        public bool IsAllowedToUseApp { get; set; }
    }
}
