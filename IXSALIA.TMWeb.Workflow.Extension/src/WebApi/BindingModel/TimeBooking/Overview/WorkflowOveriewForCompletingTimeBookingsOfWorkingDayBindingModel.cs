using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Overview
{
    /// <summary>
    /// The time booking workflows of one working day, each with whether the current user has a task in it.
    /// </summary>
    public class WorkflowOveriewForCompletingTimeBookingsOfWorkingDayBindingModel
    {
        public bool IsAnyTimeBookingWorkflowAvailable { get; set; }

        public IEnumerable<GetDeleteTimeBookingsWorkflowWithTaskFlagBindingModel> DeleteTimeBookingsWorkflows { get; set; }

        public IEnumerable<GetSupplementTimeBookingsWorkflowWithTaskFlagBindingModel> SupplementTimeBookingsWorkflow { get; set; }
    }
}
