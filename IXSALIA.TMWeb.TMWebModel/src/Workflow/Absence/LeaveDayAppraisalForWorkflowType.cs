namespace IXSALIA.TMWeb.TMWebModel.Workflow.Absence
{
    /// <summary>
    /// Defines the valid types for appraising a leave day.
    /// </summary>
    public enum LeaveDayAppraisalForWorkflowType
    {
        /// <summary>
        /// Half counts as half a leave day.
        /// </summary>
        Full = 1,
        Half = 2
    }
}
