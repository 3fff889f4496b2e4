/*
 * One claim of a user, stored as a type and value pair with its own id.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.Authentification
{
    public class ClaimDto
    {
        public int Id { get; set; }
        public string ClaimType { get; set; }
        public string ClaimValue { get; set; }
        public long UserId { get; set; }
    }
}
