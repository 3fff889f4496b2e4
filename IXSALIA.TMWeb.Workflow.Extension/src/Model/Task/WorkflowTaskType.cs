namespace IXSALIA.TMWeb.Workflow.Extension.Model.Task
{
    /// <summary>
    /// Workflow task type
    /// </summary>
    public enum WorkflowTaskType
    {
        /// <summary>
        /// The conclude task
        /// </summary>
        Conclude = 1,

        /// <summary>
        /// The preexamine task
        /// </summary>
        Preexamine = 2,

        /// <summary>
        /// The examine task
        /// </summary>
        Examine = 3,

        /// <summary>
        /// The approve task
        /// </summary>
        Approve = 4
    }
}
