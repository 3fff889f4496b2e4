namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
	/// The possible states of a workflow.
	/// </summary>
	public enum WorkflowStateTypeWebApi
    {
        /// <summary>
        /// The state is in progress
        /// </summary>
        InProgress = 3,

        /// <summary>
        /// The state is concluded
        /// </summary>
        Concluded = 5,

        /// <summary>
        /// The state is in preexamination
        /// </summary>
        InPreexamination = 6,

        /// <summary>
        /// The state is in examination
        /// </summary>
        InExamination = 7,

        /// <summary>
        /// The state is in approval
        /// </summary>
        InApproval = 8
    }
}
