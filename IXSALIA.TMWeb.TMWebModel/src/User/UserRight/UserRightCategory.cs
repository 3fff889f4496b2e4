/*
 * Categories for user rights, numbered with gaps (4, 6, 8, 11 and 12 are unused) and with Misc set
 * apart at 99.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.UserRight
{
    /// <summary>
    /// Defines the categories for user rights.
    /// </summary>
    public enum UserRightCategory
    {
        StaffManagement = 1,
        TimeBooking = 2,
        UserManagement = 3,
        DistributionModule = 5,
        TimeBalances = 7,
        StaffGroup = 9,
        WorkingTimeRules = 10,
        Absence = 13,
        Evaluation = 14,
        PayrollExport = 15,
        Workflows = 16,
        ShiftWork = 17,
        Misc = 99
    }
}
