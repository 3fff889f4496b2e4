namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
	/// <summary>
	/// directs to connection state
	/// </summary>
	public enum Plus6SyncServiceConnectionStateType
	{
        /// <summary>
        /// connection is active and things have been synced
        /// </summary>
        Connected = 1,

		/// <summary>
		/// connection is closed or interrupted
		/// </summary>
		Disconnected = 2,

        /// <summary>
        /// no connection to sync service initiated
        /// </summary>
        Indeterminate = 3
	}
}
