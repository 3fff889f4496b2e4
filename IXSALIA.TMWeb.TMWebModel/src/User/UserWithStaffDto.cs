/*
 * User with an optional id of the linked staff member.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.User {
    public class UserWithStaffDto : UserDto {
        public UserWithStaffDto() { }

        public long? StaffId { get; set; }
    }
}
