using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board
{
    /// <summary>
    /// A board of a dashboard showing the working time status of the staff in its entries.
    /// Deleting the board deletes its entries.
    /// </summary>
    public class WorkingTimeStatusBoard
    {
        [Key]
        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Number of columns the staff entries are laid out in.
        /// </summary>
        public int AmountOfColumns { get; set; }

        public long DashboardId { get; set; }

        [ForeignKey(nameof(DashboardId))]
        public virtual WorkingTimeStatusDashboard Dashboard { get; set; }

        public virtual IList<StaffEntryOfWorkingTimeStatusBoard> StaffEntries { get; set; } = new List<StaffEntryOfWorkingTimeStatusBoard>();
    }
}
