using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
    /// Request body for a pre-examination, examination or approval: the result and an optional reason.
    /// </summary>
    public class PerformWorkflowReviewBindingModel
    {
        [Required]
        public WorkflowReviewResultTypeWebApi ResultType { get; set; }

        [StringLength(250)]
        public string Reason { get; set; }
    }
}
