/*
 * Adds the ids of the time bookings the new workflow is about to delete to the shared creation
 * data. It has no conversion method of its own.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking
{
    public class CreateDeleteTimeBookingsWorkflowDto : CreateWorkflowBaseDto
    {
        #region properties

        public IEnumerable<long> TimeBookings { get; set; }

        #endregion

    }
}
