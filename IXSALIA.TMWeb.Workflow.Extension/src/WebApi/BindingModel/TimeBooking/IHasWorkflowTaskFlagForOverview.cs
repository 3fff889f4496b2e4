namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking
{
    /// <summary>
    /// The interface for time bookings edit binding models for workflow overview.
    /// </summary>
    public interface IHasWorkflowTaskFlagForOverview
    {
        /// <summary>
		/// Gets or sets a value indicating whether the task is available for the workflow.
		/// </summary>
		/// <value>
		///   <c>true</c> if the task is available for the workflow; otherwise, <c>false</c>.
		/// </value>
		bool IsTaskAvailable { get; set; }
    }
}
