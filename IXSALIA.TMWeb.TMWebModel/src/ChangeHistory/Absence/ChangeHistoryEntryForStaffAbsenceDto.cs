using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence
{
    /// <summary>
    /// Change of a staff absence; a creation has no old, a deletion no new absence.
    /// </summary>
    public class ChangeHistoryEntryForStaffAbsenceDto : ChangeHistoryEntryDto
    {
        public StaffAbsenceChangeType ChangeType { get; set; }

        public StaffAbsenceDto OldStaffAbsence { get; set; }

        public StaffAbsenceDto NewStaffAbsence { get; set; }
    }
}
