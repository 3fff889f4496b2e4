using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A remember-me token of a user. Its Id is the token itself, made up when the row is created.
    /// </summary>
    public class RememberMe
    {
        public RememberMe()
        {
        }

        /// <summary>
        /// Only the user's key is taken, so a user read without tracking is not added again with
        /// the token.
        /// </summary>
        public RememberMe(User user, DateTime validUntil)
        {
            Id = Guid.NewGuid().ToString("N");
            User_Id = user.Id;
            ValidUntil = validUntil;
        }

        [Key]
        public string Id { get; set; }

        public long? User_Id { get; set; }

        [ForeignKey(nameof(User_Id))]
        public virtual User User { get; set; }

        public DateTime ValidUntil { get; set; }
    }
}
