/*
 * Input for creating or editing a user: name, login kind, a password with a ChangePassword flag,
 * the linked staff id and email settings.
 */
namespace IXSALIA.TMWeb.TMWebModel.User {
    public class UserEditDto {
        public UserEditDto() { }

        public string UserName { get; set; }

        public bool IsLdapUser { get; set; }

        public string Password { get; set; }

        public bool ChangePassword { get; set; }

        public long StaffId { get; set; }

        public string Email { get; set; }

        public UserEmailAddressSourceType EmailAddressSourceType { get; set; }
    }
}
