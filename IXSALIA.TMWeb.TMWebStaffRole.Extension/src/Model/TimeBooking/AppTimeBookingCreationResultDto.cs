using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking
{
    /// <summary>
    /// Outcome for one app booking; CreatedTimeBooking is null when the booking already existed or failed.
    /// </summary>
    public class AppTimeBookingCreationResultDto
    {
        public CreateAppTimeBookingDto CreateDto { get; set; }
        public TimeBookingDto CreatedTimeBooking { get; set; }
        public AppTimeBookingCreationResultType ResultType { get; set; }
        public bool WasSuccessful => ResultType == AppTimeBookingCreationResultType.Successful;
    }
}
