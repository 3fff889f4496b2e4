using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence
{
    /// <summary>
    /// A created, edited or deleted absence of a staff group. The copies of the absence refer to
    /// this entry (see GroupAbsenceForChangeHistory).
    /// </summary>
    public class ChangeEntryForGroupAbsence : ChangeEntry
    {
        public long StaffGroupId { get; set; }

        public virtual StaffGroup StaffGroup { get; set; }
    }
}
