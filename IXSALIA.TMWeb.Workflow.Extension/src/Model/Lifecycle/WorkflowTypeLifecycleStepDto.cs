/*
 * One lifecycle step: a workflow state, the position used to order steps, and whether it is
 * enabled. Disabled steps are skipped when finding next steps.
 */
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle
{
    public class WorkflowTypeLifecycleStepDto
    {
        public WorkflowTypeLifecycleStepDto() { /* required for FromUriAttribute */ }

        public WorkflowTypeLifecycleStepDto(WorkflowStateType state, int position, bool isEnabled)
        {
            State = state;
            Position = position;
            IsEnabled = isEnabled;
        }

        public WorkflowStateType State { get; set; }

        public int Position { get; set; }

        public bool IsEnabled { get; set; }
    }
}
