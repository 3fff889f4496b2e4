/*
 * Base user record with an id, a name and two flags. The copy constructor takes only these four
 * values from another user, so subclass data of the source is not carried over.
 */
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel.User {
    public class UserDto : TMWebModel.User.Interface.ITMWebUser {
        public UserDto() { }

        public UserDto(UserDto baseUser) {
            Id = baseUser.Id;
            UserName = baseUser.UserName;
            IsPredefined = baseUser.IsPredefined;
            IsLdapUser = baseUser.IsLdapUser;
        }

        public long Id { get; set; }

        public string UserName { get; set; }

        public bool IsPredefined { get; set; }

        public bool IsLdapUser { get; set; }
    }
}
