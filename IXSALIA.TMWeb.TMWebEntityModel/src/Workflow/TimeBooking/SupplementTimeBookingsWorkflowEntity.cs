using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking
{
    /// <summary>
    /// Asks for time bookings to be added on one day; the bookings to add are kept as
    /// <see cref="TimeBookingOfWorkflowToSupplementEntity"/> rows until the workflow is concluded.
    /// </summary>
    [Table("SupplementTimeBookingsWorkflow")]
    public class SupplementTimeBookingsWorkflowEntity : WorkflowEntity
    {
        public DateTimeOffset SupplementDate { get; set; }

        public virtual IList<TimeBookingOfWorkflowToSupplementEntity> TimeBookings { get; set; } = new List<TimeBookingOfWorkflowToSupplementEntity>();
    }
}
