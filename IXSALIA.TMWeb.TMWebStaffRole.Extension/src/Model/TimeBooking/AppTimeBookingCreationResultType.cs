/*
 * Core-model creation outcome; the values 1 and 2 match TimeBookingCreationResultTypeAppApi.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking
{
    public enum AppTimeBookingCreationResultType
    {
        Successful = 1,
        Failed = 2,
    }
}
