using IXSALIA.TMWeb.Workflow.Extension.Model;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
    /// A workflow created by the assigned staff of the current user, with its custom workflow type's name if it has one.
    /// </summary>
    public class GetWorkflowOfCurrentUserBindingModel : GetWorkflowBaseBindingModel
    {
        public GetWorkflowOfCurrentUserBindingModel(WorkflowDto dto) : base(dto)
        {
            CustomWorkflowTypeName = dto.CustomWorkflowType?.Name;
        }

        public string CustomWorkflowTypeName { get; set; }
    }
}
