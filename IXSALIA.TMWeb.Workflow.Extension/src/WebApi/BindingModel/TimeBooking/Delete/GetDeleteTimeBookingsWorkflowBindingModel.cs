/*
 * Response model of a workflow to delete time bookings: the shared workflow fields, the staff id
 * and the bookings.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    public class GetDeleteTimeBookingsWorkflowBindingModel : GetWorkflowBaseBindingModel
    {
        public GetDeleteTimeBookingsWorkflowBindingModel(DeleteTimeBookingsWorkflowDto dto) : base(dto)
        {
            StaffId = dto.StaffId;
            // A null booking list in the DTO stays null rather than becoming empty. Otherwise
            // ToList converts each entry once, at construction.
            TimeBookings = dto.TimeBookings?.Select(timeBooking => new TimeBookingOfDeleteTimeBookingsWorkflowBindingModel(timeBooking)).ToList();
        }

        public long StaffId { get; set; }

        public IEnumerable<TimeBookingOfDeleteTimeBookingsWorkflowBindingModel> TimeBookings { get; set; }
    }
}
