/*
 * Plus 7 booking kinds; Unknown is zero, so it is the default.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7
{
    public enum TMWebPlus7BookingType
    {
        Unknown = 0,
        CommonWorkBooking = 1,
        Come = 2,
        Go = 3,
        OfficialAbsence = 4
    }
}
