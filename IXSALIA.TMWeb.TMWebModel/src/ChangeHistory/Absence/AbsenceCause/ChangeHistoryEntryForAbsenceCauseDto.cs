using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause
{
    /// <summary>
    /// Change of an absence cause; a creation has no old, a deletion no new absence cause.
    /// </summary>
    public class ChangeHistoryEntryForAbsenceCauseDto : ChangeHistoryEntryDto
    {
        public AbsenceCauseChangeType ChangeType { get; set; }

        public AbsenceCauseDto OldAbsenceCause { get; set; }

        public AbsenceCauseDto NewAbsenceCause { get; set; }
    }
}
