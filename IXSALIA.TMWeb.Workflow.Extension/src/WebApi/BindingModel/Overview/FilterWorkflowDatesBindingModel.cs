using IXSALIA.TMWeb.TMWebApi.BindingModels;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview
{
    /// <summary>
    /// The date frame of an overview filter and whether it is matched against the creation or the action dates.
    /// </summary>
    public class FilterWorkflowDatesBindingModel : PostDateFrameBindingModel
    {
        [Required]
        public FilterWorkflowDateTypeWebApi DatesType { get; set; }
    }
}
