using IXSALIA.TMWeb.TMWebModel.Workflow;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview
{
    /// <summary>
    /// Filter shared by the workflow overviews: the dates and an optional state.
    /// </summary>
    public abstract class BaseFilterForWorkflowOverviewSettingsBindingModel
    {
        [Required]
        public FilterWorkflowDatesBindingModel Dates { get; set; }

        public WorkflowStateType? State { get; set; }
    }
}
