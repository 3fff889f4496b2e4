/*
 * Overview filter for all staff: only the shared dates and state.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview
{
    public class FilterForWorkflowOverviewForAllStaffSettingsBindingModel : BaseFilterForWorkflowOverviewSettingsBindingModel
    {
    }
}
