using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    /// <summary>
    /// The time bookings of a working day that can still be asked to be deleted, with the working day's validity.
    /// </summary>
    public class GetPossibleTimeBookingsForWorkflowCreationResultBindingModel
    {
        public long StaffId { get; set; }

        public GetDateBindingModel WorkingDay { get; set; }

        public bool IsValid { get; set; }

        public WorkingDayValidityType Validity { get; set; }

        public IEnumerable<TimeBookingForWorkflowCreationBindingModel> TimeBookings { get; set; }
    }
}
