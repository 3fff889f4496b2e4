using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence
{
    /// <summary>
    /// A copy of a group absence; the staff group is the one of the change entry. The copies go
    /// with their change entry.
    /// </summary>
    public class GroupAbsenceForChangeHistory : AbsenceForChangeHistory
    {
        public GroupAbsenceForChangeHistory()
        {
        }

        public GroupAbsenceForChangeHistory(AbsenceDto dto)
            : base(dto)
        {
        }

        [ForeignKey(nameof(Id))]
        public virtual ChangeEntryForGroupAbsence ChangeEntry { get; set; }
    }
}
