/*
 * Flattens a custom absence workflow type entity into one settings row. ImportEntity first builds
 * the type DTO. It then copies the enabled flag, the stage flags and the default cause from the
 * DTO's Settings. Id comes from the entity's SettingsId, and becomes zero when that is null.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom
{
    public class CustomAbsenceConcreteWorkflowSettingsDto : AbsenceConcreteWorkflowSettingsDto
    {
        public long Id { get; set; }
        public CustomAbsenceWorkflowTypeDto CustomWorkflowType { get; set; }

        public CustomAbsenceConcreteWorkflowSettingsDto() { /* required for FromUriAttribute */ }

        public CustomAbsenceConcreteWorkflowSettingsDto(CustomAbsenceWorkflowTypeEntity entity)
        {
            ImportEntity(entity);
        }

        private void ImportEntity(CustomAbsenceWorkflowTypeEntity entity)
        {
            CustomWorkflowType = new CustomAbsenceWorkflowTypeDto(entity);
            // Reads through CustomWorkflowType.Settings, which stays null when the entity has no
            // settings, so the entity has to carry absence settings.
            IsEnabled = CustomWorkflowType.Settings.IsEnabled;
            IsApprovalActivated = CustomWorkflowType.Settings.IsApprovalActivated;
            IsExaminationActivated = CustomWorkflowType.Settings.IsExaminationActivated;
            IsPreexaminationActivated = CustomWorkflowType.Settings.IsPreexaminationActivated;
            DefaultAbsenceCause = CustomWorkflowType.Settings.DefaultAbsenceCause;
            Id = entity.SettingsId.GetValueOrDefault();
        }
    }
}
