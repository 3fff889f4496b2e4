using IXSALIA.TMWeb.TMWebModel.User.Authentification;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// An external sign-in of a user; the link is kept in the User_Id column.
    /// </summary>
    public class Login
    {
        public long Id { get; set; }

        public string LoginProvider { get; set; }

        public string ProviderKey { get; set; }

        public virtual User User { get; set; }

        public LoginDto ToDto()
        {
            return new LoginDto
            {
                UserId = User?.Id ?? 0,
                LoginProvider = LoginProvider,
                ProviderKey = ProviderKey
            };
        }
    }
}
