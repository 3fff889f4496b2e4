/*
 * Validity state of a working-time booking pair, numbered from 1, so default 0 names no state.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking.Pair
{
    public enum WorkingTimeBookingPairValidityTypeAppApi
    {
        Valid = 1,
        FirstBookingIsMissing = 2,
        SecondBookingIsMissing = 3,
    }
}
