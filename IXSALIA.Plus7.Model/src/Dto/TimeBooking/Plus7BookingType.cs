/*
 * Booking kinds with Unknown as zero, so an unset value reads as Unknown.
 */
namespace IXSALIA.Plus7.Model.Dto.TimeBooking
{
    public enum Plus7BookingType
    {
        Unknown = 0,
        CommonWorkBooking = 1,
        Come = 2,
        Go = 3,
        OfficialAbsence = 4
    }
}
