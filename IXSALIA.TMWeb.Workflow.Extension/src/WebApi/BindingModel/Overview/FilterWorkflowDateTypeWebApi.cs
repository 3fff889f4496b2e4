namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview
{
    /// <summary>
	/// Enumeration of the possible dates to filter a workflow
	/// </summary>
	public enum FilterWorkflowDateTypeWebApi
    {
        /// <summary>
		/// The creation date
		/// </summary>
		Creation = 1,

        /// <summary>
        /// The action date
        /// </summary>
        Action = 2
    }
}
