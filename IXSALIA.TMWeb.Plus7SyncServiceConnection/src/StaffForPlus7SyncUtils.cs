/*
 * Decides whether a staff record matters for the Plus7 sync: it must be active and carry at least
 * one token, the plain or the NFC one.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff;


namespace IXSALIA.TMWeb.Plus7SyncServiceConnection
{
    public static class StaffForPlus7SyncUtils
    {
        public static bool IsRelevant(StaffDto staff)
        {
            CheckUtils.EnsureNotNull(staff);

            return staff.IsActive &&
                (staff.IdentificationToken.HasValue || (staff.NfcIdentificationToken != null));
        }
    }
}
