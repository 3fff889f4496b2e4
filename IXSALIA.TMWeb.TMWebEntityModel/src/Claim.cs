using IXSALIA.TMWeb.TMWebModel.User.Authentification;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A claim of a user; the link is kept in the User_Id column.
    /// </summary>
    public class Claim
    {
        public int Id { get; set; }

        public string ClaimType { get; set; }

        public string ClaimValue { get; set; }

        public virtual User User { get; set; }

        public ClaimDto ToDto()
        {
            return new ClaimDto
            {
                Id = Id,
                ClaimType = ClaimType,
                ClaimValue = ClaimValue,
                UserId = User?.Id ?? 0
            };
        }
    }
}
