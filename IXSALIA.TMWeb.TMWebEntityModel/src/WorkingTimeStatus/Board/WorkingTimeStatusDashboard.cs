using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board
{
    /// <summary>
    /// The working time status dashboard of one user, holding that user's boards.
    /// </summary>
    public class WorkingTimeStatusDashboard
    {
        [Key]
        public long Id { get; set; }

        public long UserId { get; set; }

        [ForeignKey(nameof(UserId))]
        public virtual User User { get; set; }

        public virtual IList<WorkingTimeStatusBoard> Boards { get; set; } = new List<WorkingTimeStatusBoard>();
    }
}
