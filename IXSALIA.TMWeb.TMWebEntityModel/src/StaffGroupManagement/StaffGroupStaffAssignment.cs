using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement
{
    /// <summary>
    /// From <see cref="Start"/> on, the staff member belongs to the staff group, or, when no group
    /// is set, to no group of the staff group type, until the next assignment of the same type
    /// starts.
    /// </summary>
    public class StaffGroupStaffAssignment
    {
        public StaffGroupStaffAssignment()
        {
        }

        /// <summary>
        /// Assigns the staff member to the staff group; the type is the group's type.
        /// </summary>
        public StaffGroupStaffAssignment(Staff staff, StaffGroup staffGroup, DateTime start)
        {
            CheckUtils.EnsureNotNull(staff, staffGroup);

            Staff = staff;
            StaffId = staff.Id;
            StaffGroup = staffGroup;
            StaffGroupId = staffGroup.Id;
            StaffGroupTypeId = staffGroup.StaffGroupTypeId;
            Start = start;
        }

        /// <summary>
        /// Removes the staff member from the groups of the type.
        /// </summary>
        public StaffGroupStaffAssignment(Staff staff, StaffGroupType staffGroupType, DateTime start)
        {
            CheckUtils.EnsureNotNull(staff, staffGroupType);

            Staff = staff;
            StaffId = staff.Id;
            StaffGroupType = staffGroupType;
            StaffGroupTypeId = staffGroupType.Id;
            Start = start;
        }

        [Key]
        public long Id { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }

        public long? StaffGroupId { get; set; }

        [ForeignKey(nameof(StaffGroupId))]
        public virtual StaffGroup StaffGroup { get; set; }

        public long StaffGroupTypeId { get; set; }

        [ForeignKey(nameof(StaffGroupTypeId))]
        public virtual StaffGroupType StaffGroupType { get; set; }

        public DateTime Start { get; set; }
    }
}
