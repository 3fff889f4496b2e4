/*
 * Change kinds for an absence cause: Create 1, Edited 2, Deleted 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause
{
    public enum AbsenceCauseChangeType
    {
        Create = 1,
        Edited = 2,
        Deleted = 3,
    }
}
