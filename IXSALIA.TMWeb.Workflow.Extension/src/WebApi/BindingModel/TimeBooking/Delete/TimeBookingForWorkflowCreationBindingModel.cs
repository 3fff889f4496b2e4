using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    /// <summary>
    /// A time booking that can be chosen for a new workflow to delete time bookings.
    /// </summary>
    public class TimeBookingForWorkflowCreationBindingModel : GetTimeBookingBindingModel
    {
        public TimeBookingForWorkflowCreationBindingModel(TimeBookingDto timeBooking) : base(timeBooking)
        {
        }
    }
}
