using IXSALIA.TMWeb.TMWebModel.Workflow;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
    /// Request body for concluding a workflow: the result and an optional reason.
    /// </summary>
    public class PerformWorkflowConclusionBindingModel
    {
        [Required]
        public WorkflowResultType ResultType { get; set; }

        [StringLength(250)]
        public string Reason { get; set; }
    }
}
