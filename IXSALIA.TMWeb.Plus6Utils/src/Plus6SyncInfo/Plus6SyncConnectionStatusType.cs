namespace IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo
{
	/// <summary>
	/// describes status type of plus sync service connection
	/// </summary>
    public enum Plus6SyncConnectionStatusType
    {
		/// <summary>
		/// connection is connected
		/// </summary>
		Connected = 1,

		/// <summary>
		/// connection is disconnected
		/// </summary>
		Disconnected,

		/// <summary>
		/// connection is established but authentication failed
		/// </summary>
		AuthenticationFailed,

		/// <summary>
		/// connection is established but authentication failed because sync is deactivated on server or client
		/// </summary>
		SyncIsDeactivated,
    }
}
