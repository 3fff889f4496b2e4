/*
 * Tells whether a working time booking pair is complete, or which of its two bookings is missing.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBooking
{
    public enum WorkingTimeBookingPairValidityType
    {
        Valid = 1,
        FirstBookingIsMissing = 2,
        SecondBookingIsMissing = 3
    }
}
