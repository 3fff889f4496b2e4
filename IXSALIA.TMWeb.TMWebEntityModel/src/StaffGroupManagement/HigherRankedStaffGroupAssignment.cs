using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement
{
    /// <summary>
    /// From <see cref="Start"/> on, the lower ranked staff group is ranked below the staff group
    /// (none when <see cref="StaffGroupId"/> is null) until the next entry of the lower ranked
    /// group starts.
    /// </summary>
    [Table("StaffGroupHigherRanked")]
    public class HigherRankedStaffGroupAssignment
    {
        [Key]
        public long Id { get; set; }

        public DateTime Start { get; set; }

        /// <summary>
        /// The higher ranked staff group.
        /// </summary>
        public long? StaffGroupId { get; set; }

        [ForeignKey(nameof(StaffGroupId))]
        public virtual StaffGroup StaffGroup { get; set; }

        public long LowerRankedStaffGroupId { get; set; }

        [ForeignKey(nameof(LowerRankedStaffGroupId))]
        public virtual StaffGroup LowerRankedStaffGroup { get; set; }
    }
}
