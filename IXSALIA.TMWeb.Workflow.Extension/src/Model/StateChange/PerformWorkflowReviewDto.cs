/*
 * Carries one review decision on a workflow: the review step given by ReviewType, its outcome, the
 * issuer and a reason.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.StateChange
{
    public class PerformWorkflowReviewDto
    {
        public long WorkflowId { get; set; }

        public WorkflowReviewResultType ResultType { get; set; }

        public string Reason { get; set; }

        public long Issuer { get; set; }

        public ReviewType ReviewType { get; set; }
    }

}
