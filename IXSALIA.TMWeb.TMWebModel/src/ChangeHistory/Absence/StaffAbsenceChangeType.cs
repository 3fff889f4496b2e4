/*
 * Change kinds for a staff absence: Create 1, Edit 2, Delete 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence
{
    public enum StaffAbsenceChangeType
    {
        Create = 1,
        Edit = 2,
        Delete = 3
    }
}
