/*
 * Settings of a custom workflow type. The entity constructor copies the settings id and the
 * enabled, preexamination, examination and approval flags; the parameterless constructor leaves
 * them at defaults.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom
{
    public class CustomWorkflowTypeSettingsDto : CommonConcreteWorkflowSettingsDto
    {
        public long Id { get; set; }

        public CustomWorkflowTypeSettingsDto() { /* required for FromUriAttribute */ }

        public CustomWorkflowTypeSettingsDto(CustomWorkflowTypeSettingsEntity entity)
        {
            Id = entity.Id;
            IsPreexaminationActivated = entity.IsPreexaminationActivated;
            IsExaminationActivated = entity.IsExaminationActivated;
            IsApprovalActivated = entity.IsApprovalActivated;
            IsEnabled = entity.IsEnabled;
        }
    }
}
