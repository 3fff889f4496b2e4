/*
 * Overview filter for a single staff member: the shared dates and state plus the staff's id.
 */
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview
{
    public class FilterForWorkflowOverviewForSingleStaffSettingsBindingModel : BaseFilterForWorkflowOverviewSettingsBindingModel
    {
        [AccessResource(ResourceType.Staff)]
        public long StaffId { get; set; }
    }
}
