/*
 * Creation outcome sent to apps, with the same values as AppTimeBookingCreationResultType; default
 * 0 is neither.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking
{
    public enum TimeBookingCreationResultTypeAppApi
    {
        Successful = 1,
        Failed = 2,
    }
}
