namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
    /// <summary>
    ///     Time staff data implicated in plus6 syncing.
    /// </summary>
    public class StaffDataPlus6SyncServiceDto
    {
        /// <summary>
        ///     Get/set the identification token (MediaId in Plus6) of the staff.
        /// </summary>
        public int MediaId { get; set; }

        /// <summary>
        ///     Gets the staff number of the staff.
        /// </summary>
        public int StaffId { get; set; }

        /// <summary>
        ///     Gets the display name of the staff.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
