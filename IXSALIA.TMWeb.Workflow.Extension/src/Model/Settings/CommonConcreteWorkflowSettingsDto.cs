/*
 * Holds four switches for one concrete workflow kind: whether it is enabled, and whether its
 * pre-examination, examination and approval steps are activated.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings
{
    public class CommonConcreteWorkflowSettingsDto
    {
        #region properties

        public bool IsEnabled { get; set; }

        public bool IsPreexaminationActivated { get; set; }

        public bool IsExaminationActivated { get; set; }

        public bool IsApprovalActivated { get; set; }

        #endregion
    }
}
