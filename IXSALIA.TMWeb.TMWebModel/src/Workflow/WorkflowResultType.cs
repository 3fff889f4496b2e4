namespace IXSALIA.TMWeb.TMWebModel.Workflow
{
    /// <summary>
    /// Defines the valid results of a workflow task or a workflow.
    /// </summary>
    public enum WorkflowResultType
    {
        /// <summary>
        /// Starts at 1, so an unset 0 is no valid result.
        /// </summary>
        Accepted = 1,
        Rejected = 2,
    }
}
