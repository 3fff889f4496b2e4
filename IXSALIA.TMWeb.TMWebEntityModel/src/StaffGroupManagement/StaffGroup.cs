using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement
{
    /// <summary>
    /// A group of staff of one <see cref="StaffGroupType"/>, with an optional leadership and
    /// substitute, and the history of the groups it was ranked below.
    /// </summary>
    public class StaffGroup
    {
        public StaffGroup()
        {
        }

        public StaffGroup(long staffGroupTypeId)
            : this()
        {
            StaffGroupTypeId = staffGroupTypeId;
        }

        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Unique over all staff groups.
        /// </summary>
        [Index(IsUnique = true)]
        public long Number { get; set; }

        public string Name { get; set; }

        public long StaffGroupTypeId { get; set; }

        [ForeignKey(nameof(StaffGroupTypeId))]
        public virtual StaffGroupType StaffGroupType { get; set; }

        public long? LeadershipId { get; set; }

        [ForeignKey(nameof(LeadershipId))]
        public virtual Staff Leadership { get; set; }

        public long? SubstituteId { get; set; }

        [ForeignKey(nameof(SubstituteId))]
        public virtual Staff Substitute { get; set; }

        public string EMail { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// New groups are active.
        /// </summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// The groups this group was ranked below, each from its start on.
        /// </summary>
        [InverseProperty(nameof(HigherRankedStaffGroupAssignment.LowerRankedStaffGroup))]
        public virtual IList<HigherRankedStaffGroupAssignment> HigherRankedStaffGroupHistory { get; set; } = new List<HigherRankedStaffGroupAssignment>();

        /// <summary>
        /// The role assignments whose access right names this group; the link is many-to-many.
        /// </summary>
        public virtual IList<AccessResourceRight> AccessResourceRights { get; set; }
    }
}
