/*
 * Classifies a time booking; CommonWorkBooking is 0, so a default value is a common work booking.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBooking
{
    public enum BookingType
    {
        CommonWorkBooking = 0,
        Come = 1,
        Go = 2,
        OfficialAbsence = 3
    }
}
