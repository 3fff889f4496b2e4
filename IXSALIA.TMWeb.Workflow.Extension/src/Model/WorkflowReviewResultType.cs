namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    /// <summary>
    /// The workflow review result
    /// </summary>
    public enum WorkflowReviewResultType
    {
        /// <summary>
        /// The workflow is accepted
        /// </summary>
        Successful = 1,

        /// <summary>
        /// The workflow is rejected
        /// </summary>
        Failed = 2
    }
}
