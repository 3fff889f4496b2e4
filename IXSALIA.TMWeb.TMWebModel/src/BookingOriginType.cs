/*
 * Booking origins numbered 0 to 8. The default 0 is Plus6, and Unknown sits at 3.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public enum BookingOriginType
    {
        Plus6 = 0,
        OnlineWebBooking = 1,
        OfflineWebBooking = 2,
        Unknown = 3,
        ExternalSystem = 4,
        App = 5,
        Plus7 = 6,
        Generated = 7,
        Import = 8
    }
}
