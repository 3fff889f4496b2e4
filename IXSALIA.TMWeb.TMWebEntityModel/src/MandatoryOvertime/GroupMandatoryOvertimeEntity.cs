using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime
{
    /// <summary>
    /// Mandatory overtime of every member of a staff group on the working days from first to last.
    /// </summary>
    [Table("GroupMandatoryOvertime")]
    public class GroupMandatoryOvertimeEntity : BaseMandatoryOvertimeEntity
    {
        public long Id { get; set; }

        public long StaffGroupId { get; set; }

        public virtual StaffGroup StaffGroup { get; set; }
    }
}
