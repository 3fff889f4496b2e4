/*
 * Requests concluding a workflow with a result, a reason and an issuer. Unlike
 * PerformStateChangeDto, its ResultType is not nullable.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.StateChange
{
    public class PerformWorkflowConclusionDto
    {
        public long WorkflowId { get; set; }

        public WorkflowResultType ResultType { get; set; }

        public string Reason { get; set; }

        public long Issuer { get; set; }
    }
}
