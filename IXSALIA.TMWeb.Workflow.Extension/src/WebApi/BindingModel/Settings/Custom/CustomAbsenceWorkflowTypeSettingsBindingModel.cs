using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings.Custom
{
    /// <summary>
    /// Settings of one custom absence workflow type; the type itself is only sent to the client.
    /// </summary>
    public class CustomAbsenceWorkflowTypeSettingsBindingModel : AbsenceConcreteWorkflowSettingsBindingModel
    {
        public CustomAbsenceWorkflowTypeSettingsBindingModel()
        {
        }

        public CustomAbsenceWorkflowTypeSettingsBindingModel(CustomAbsenceConcreteWorkflowSettingsDto dto) : base(dto)
        {
            Id = dto.Id;
            CustomWorkflowType = dto.CustomWorkflowType != null ? new GetCustomAbsenceWorkflowTypeBindingModel(dto.CustomWorkflowType) : null;
        }

        public long Id { get; set; }

        public GetCustomAbsenceWorkflowTypeBindingModel CustomWorkflowType { get; set; }
    }
}
