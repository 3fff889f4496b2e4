/*
 * Change kinds for a time booking: Supplemented 1, Edited 2, Deleted 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking
{
    public enum TimeBookingChangeType
    {
        Supplemented = 1,
        Edited = 2,
        Deleted = 3
    }
}
