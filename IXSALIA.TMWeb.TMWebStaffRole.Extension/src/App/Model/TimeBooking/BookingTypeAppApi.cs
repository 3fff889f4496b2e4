/*
 * Booking kinds exposed to apps; the values 0 to 3 match AppBookingType name for name.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking
{
    public enum BookingTypeAppApi
    {
        CommonWorkBooking = 0,
        Come = 1,
        Go = 2,
        OfficialAbsence = 3,
    }

}
