namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Tasks
{
    /// <summary>
    /// Workflow task type
    /// </summary>
    public enum WorkflowTaskTypeWebApi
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
