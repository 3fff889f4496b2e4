using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking
{
    /// <summary>
    /// Asks for the linked time bookings to be deleted. The link is many-to-many, so a booking can
    /// be named by several such workflows.
    /// </summary>
    [Table("DeleteTimeBookingsWorkflow")]
    public class DeleteTimeBookingsWorkflowEntity : WorkflowEntity
    {
        public virtual IList<TMWebEntityModel.TimeBooking> TimeBookings { get; set; } = new List<TMWebEntityModel.TimeBooking>();
    }
}
