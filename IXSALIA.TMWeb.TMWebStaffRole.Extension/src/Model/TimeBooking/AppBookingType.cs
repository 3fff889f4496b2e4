/*
 * Core-model booking kinds, numbered from zero exactly like BookingTypeAppApi.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking
{
    public enum AppBookingType
    {
        CommonWorkBooking = 0,
        Come = 1,
        Go = 2,
        OfficialAbsence = 3,
    }
}
