using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType
{
    /// <summary>
    /// Request body for a new custom workflow type: only its name.
    /// </summary>
    public class BaseCustomWorkflowTypeBindingModel
    {
        [Required]
        [StringLength(250)]
        public string Name { get; set; }
    }
}
