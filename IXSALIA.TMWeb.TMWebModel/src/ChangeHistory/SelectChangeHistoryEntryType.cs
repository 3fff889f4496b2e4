/*
 * Filter for change history entries: All is 0 and the default, and 1 to 4 each pick one kind.
 */
namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory
{
    public enum SelectChangeHistoryEntryType
    {
        All = 0,

        TimeBooking = 1,

        AbsenceCause = 2,

        StaffAbsence = 3,

        GroupAbsence = 4
    }
}
