/*
 * Links a user id to an external login provider and that provider's key.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.Authentification
{
    public class LoginDto
    {
        public long UserId { get; set; }
        public string LoginProvider { get; set; }
        public string ProviderKey { get; set; }
    }
}
