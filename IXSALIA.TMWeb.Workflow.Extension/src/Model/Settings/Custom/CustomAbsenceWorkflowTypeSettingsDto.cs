/*
 * Adds a default absence cause to the custom type settings. The base constructor copies the id and
 * the stage flags; the cause is then converted when present and left null otherwise.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom
{
    public class CustomAbsenceWorkflowTypeSettingsDto : CustomWorkflowTypeSettingsDto
    {
        public AbsenceCauseDto DefaultAbsenceCause { get; set; }

        public CustomAbsenceWorkflowTypeSettingsDto() { /* required for FromUriAttribute */ }

        public CustomAbsenceWorkflowTypeSettingsDto(CustomAbsenceWorkflowTypeSettingsEntity entity) : base(entity)
        {
            ImportEntity(entity);
        }

        private void ImportEntity(CustomAbsenceWorkflowTypeSettingsEntity entity)
        {
            DefaultAbsenceCause = entity.DefaultAbsenceCause?.ToAbsenceCauseDto();
        }
    }
}
