namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
	/// The workflow review result
	/// </summary>
	public enum WorkflowReviewResultTypeWebApi
    {
        /// <summary>
		/// The review was successful
		/// </summary>
		Successful = 1,

        /// <summary>
        /// The review failed
        /// </summary>
        Failed = 2
    }
}
