namespace IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType
{
    /// <summary>
	/// A AffectedDaysType specifies the possible affected days type. E.g. holiday workflow has Period as affected day type, because it need a start day and an end day.
	/// A correction workflow has one day as type because it can only be done for one day.
	/// </summary>
	// ReSharper disable once InconsistentNaming
	public enum AffectedDaysType
    {
        /// <summary>
		/// The one
		/// </summary>
		One = 1,

        /// <summary>
        /// The period
        /// </summary>
        Period = 2
    }
}
