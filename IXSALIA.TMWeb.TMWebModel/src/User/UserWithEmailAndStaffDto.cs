/*
 * User with an email, its email source, the linked staff, and license flags for app and workflow
 * use.
 */
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using Itenso.TimePeriod;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel.User {
    public class UserWithEmailAndStaffDto : UserDto, IUserWithEmailAndStaffDto {
        public UserWithEmailAndStaffDto() { }

        public string Email { get; set; }

        public UserEmailAddressSourceType EmailAddressSourceType { get; set; }

        public StaffWithEmailDto Staff { get; set; }

        /// <summary>
        /// Read through the linked staff; null when no staff is set.
        /// </summary>
        public long? StaffId => Staff?.Id;

        public bool IsAllowedToUseApp { get; set; }

        public bool IsAllowedToUseWorkflow { get; set; }
    }
}
