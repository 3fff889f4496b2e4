namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Absence.Leave
{
    /// <summary>
    /// Leave day appraisal for workflow api
    /// </summary>
    public enum LeaveDayAppraisalForWorkflowTypeWebApi
    {
        /// <summary>
        /// The full
        /// </summary>
        Full = 1,

        /// <summary>
        /// The half
        /// </summary>
        Half = 2
    }
}
