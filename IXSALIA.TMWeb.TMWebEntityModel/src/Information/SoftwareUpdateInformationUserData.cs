using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Information
{
    /// <summary>
    /// What a user did with the update information; at most one row per user.
    /// </summary>
    public class SoftwareUpdateInformationUserData
    {
        [Key]
        [ForeignKey(nameof(User))]
        public long UserId { get; set; }

        public virtual User User { get; set; }

        /// <summary>
        /// The date of the update information the user dismissed last.
        /// </summary>
        [Column("CreationTime")]
        public DateTime? DismissedUpdateInformationDate { get; set; }

        [Column("ModificationTime")]
        public DateTime? Updated { get; set; }
    }
}
