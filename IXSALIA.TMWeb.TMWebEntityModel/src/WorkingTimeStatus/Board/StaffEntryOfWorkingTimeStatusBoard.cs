/*
 * Maps the link row between a working time status board and a staff member. Both foreign keys are
 * non-nullable, so each entry names exactly one board and one staff member.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board
{
    /// <summary>
    /// One staff member shown on a board.
    /// </summary>
    public class StaffEntryOfWorkingTimeStatusBoard
    {
        [Key]
        public long Id { get; set; }

        public long BoardId { get; set; }

        [ForeignKey(nameof(BoardId))]
        public virtual WorkingTimeStatusBoard Board { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }
    }
}
