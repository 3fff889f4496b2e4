using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.IrregularityReport
{
    /// <summary>
    /// A staff member left out of the irregularity report; the row goes with the staff member.
    /// </summary>
    public class HiddenStaffInIrregularityReport
    {
        public long Id { get; set; }

        public long HiddenStaffId { get; set; }

        [ForeignKey(nameof(HiddenStaffId))]
        public virtual Staff HiddenStaff { get; set; }
    }
}
