/*
 * Builds the overview response from a WorkflowWithStaffDto. The base constructor copies the shared
 * fields first, then the related objects are reduced to what the overview shows.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.Workflow.Extension.Model;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
    /// A workflow of the overview with its creator and the staff it concerns.
    /// </summary>
    public class WorkflowOfWorkflowOverviewBindingModel : GetWorkflowBaseBindingModel
    {
        public WorkflowOfWorkflowOverviewBindingModel(WorkflowWithStaffDto dto) : base(dto)
        {
            // A missing creator or staff stays null, so clients must handle either being absent.
            Creator = dto.Creator != null ? new MinimumStaffBindingModel(dto.Creator) : null;
            Staff = dto.Staff != null ? new MinimumStaffBindingModel(dto.Staff) : null;
            // A workflow without a custom type gives a null name.
            CustomWorkflowTypeName = dto.CustomWorkflowType?.Name;
        }

        public MinimumStaffBindingModel Creator { get; set; }

        public MinimumStaffBindingModel Staff { get; set; }

        public string CustomWorkflowTypeName { get; set; }
    }
}
