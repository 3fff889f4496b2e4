/*
 * Requests moving a workflow to NewState on behalf of Issuer, optionally with a result.
 * IsSettingExplanationAsResultReason marks whether Explanation should also serve as the result
 * reason.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.StateChange
{
    public class PerformStateChangeDto
    {
        public long WorkflowId { get; set; }

        public WorkflowStateType NewState { get; set; }

        public WorkflowResultType? ResultType { get; set; }

        public string Explanation { get; set; }

        public bool IsSettingExplanationAsResultReason { get; set; }

        public long Issuer { get; set; }
    }
}
