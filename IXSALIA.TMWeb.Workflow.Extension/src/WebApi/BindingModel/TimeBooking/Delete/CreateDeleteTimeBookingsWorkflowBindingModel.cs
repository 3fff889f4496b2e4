using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    /// <summary>
    /// Request body for a new workflow to delete time bookings: the ids of the bookings and an optional reason.
    /// </summary>
    public class CreateDeleteTimeBookingsWorkflowBindingModel
    {
        [Required]
        public IEnumerable<long> TimeBookings { get; set; }

        [StringLength(250)]
        public string Reason { get; set; }

        /// <summary>
        /// Started comes from the server clock at conversion time, not from the request.
        /// </summary>
        public CreateDeleteTimeBookingsWorkflowDto ToCreateDeleteTimeBookingsWorkflowDto(long creatorId) => new CreateDeleteTimeBookingsWorkflowDto
        {
            CreatorId = creatorId,
            Started = DateTimeOffset.Now,
            CreationReason = Reason,
            TimeBookings = TimeBookings
        };
    }
}
