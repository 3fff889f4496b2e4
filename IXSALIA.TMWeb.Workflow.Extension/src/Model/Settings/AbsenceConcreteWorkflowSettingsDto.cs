/*
 * Extends the common per-workflow switches with a default absence cause for absence workflows.
 */
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings
{
    public class AbsenceConcreteWorkflowSettingsDto : CommonConcreteWorkflowSettingsDto
    {
        #region properties

        public AbsenceCauseDto DefaultAbsenceCause { get; set; }

        #endregion
    }
}
