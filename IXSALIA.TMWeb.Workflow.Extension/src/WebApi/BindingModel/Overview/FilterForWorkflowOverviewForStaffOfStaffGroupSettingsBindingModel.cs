/*
 * Overview filter for the staff of one staff group: the shared dates and state plus the group's
 * id.
 */
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview
{
    public class FilterForWorkflowOverviewForStaffOfStaffGroupSettingsBindingModel : BaseFilterForWorkflowOverviewSettingsBindingModel
    {
        [AccessResource(ResourceType.StaffGroup)]
        public long StaffGroupId { get; set; }
    }
}
