/*
 * Save payload: the shared absence settings fields plus the Id of the settings record.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom
{
    public class SaveCustomAbsenceConcreteWorkflowSettingsDto : AbsenceConcreteWorkflowSettingsDto
    {
        public long Id { get; set; }

        public SaveCustomAbsenceConcreteWorkflowSettingsDto() { /* required for FromUriAttribute */ }
    }
}
