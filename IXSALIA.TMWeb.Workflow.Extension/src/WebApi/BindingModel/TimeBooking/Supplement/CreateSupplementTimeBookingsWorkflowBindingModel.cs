using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement
{
    /// <summary>
    /// Request body for a new workflow to supplement time bookings of one day of the sender.
    /// </summary>
    public class CreateSupplementTimeBookingsWorkflowBindingModel
    {
        [Required]
        public PostDateBindingModel SupplementDate { get; set; }

        [Required]
        public IEnumerable<TimeBookingOfWorkflowToSupplementBindingModel> TimeBookings { get; set; }

        [StringLength(250)]
        public string Reason { get; set; }

        /// <summary>
        /// The sender is the staff whose bookings are supplemented; Started comes from the server clock.
        /// </summary>
        public CreateSupplementTimeBookingsWorkflowDto ToCreateSupplementTimeBookingsWorkflowDto(long senderId, long createdById) => new CreateSupplementTimeBookingsWorkflowDto
        {
            StaffId = senderId,
            CreatorId = createdById,
            Started = DateTimeOffset.Now,
            CreationReason = Reason,
            SupplementDate = SupplementDate.ToItensoDate(),
            TimeBookings = TimeBookings?.Select(timeBooking => timeBooking.ToDto()).ToList()
        };
    }
}
