namespace IXSALIA.TMWeb.Plus6Utils
{
	/// <summary>
	/// describes the result of a full sync
	/// </summary>
	public enum FullSyncResultType
	{
		/// <summary>
		/// all entities were synced successfully
		/// </summary>
		Successful = 1,

		/// <summary>
		/// syncing was available but one or more entity was not able to synced successfully
		/// </summary>
		Failed = 2
	}
}
