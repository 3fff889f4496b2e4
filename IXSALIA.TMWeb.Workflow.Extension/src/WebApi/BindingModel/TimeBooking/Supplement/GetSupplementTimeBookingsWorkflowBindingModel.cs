/*
 * Response model of a workflow to supplement time bookings: the shared workflow fields, the staff,
 * the day and the bookings to add.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement
{
    public class GetSupplementTimeBookingsWorkflowBindingModel : GetWorkflowBaseBindingModel
    {
        public GetSupplementTimeBookingsWorkflowBindingModel(SupplementTimeBookingsWorkflowDto dto) : base(dto)
        {
            StaffId = dto.StaffId;
            SupplementDate = new GetDateBindingModel(dto.SupplementDate);
            // Unlike the delete workflow, the booking list is not null-checked here: a null list
            // in the DTO makes Select raise ArgumentNullException.
            TimeBookings = dto.TimeBookings.Select(timeBooking => new TimeBookingOfWorkflowToSupplementBindingModel(timeBooking)).ToList();
        }

        public long StaffId { get; set; }

        public GetDateBindingModel SupplementDate { get; set; }

        public IEnumerable<TimeBookingOfWorkflowToSupplementBindingModel> TimeBookings { get; set; }
    }
}
