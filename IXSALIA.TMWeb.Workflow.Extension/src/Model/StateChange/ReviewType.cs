namespace IXSALIA.TMWeb.Workflow.Extension.Model.StateChange
{
    /// <summary>
		/// The states which must be reviewed
		/// </summary>
		public enum ReviewType
    {
        /// <summary>
		/// The preexamine type
		/// </summary>
		Preexamine = 1,

        /// <summary>
        /// The examine type
        /// </summary>
        Examine = 2,

        /// <summary>
        /// The approve type
        /// </summary>
        Approve = 3
    }
}
