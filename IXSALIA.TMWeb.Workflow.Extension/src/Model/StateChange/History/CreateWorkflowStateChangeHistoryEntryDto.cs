/*
 * Carries the data for one recorded state change of a workflow. OldState is nullable, so an entry
 * can record a transition that has no prior state, and ResultType may stay null.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.StateChange.History
{
    public class CreateWorkflowStateChangeHistoryEntryDto
    {
        public long WorkflowId { get; set; }

        public long Issuer { get; set; }

        public WorkflowStateType? OldState { get; set; }

        public WorkflowStateType NewState { get; set; }

        public WorkflowResultType? ResultType { get; set; }

        public string Explanation { get; set; }
    }
}
