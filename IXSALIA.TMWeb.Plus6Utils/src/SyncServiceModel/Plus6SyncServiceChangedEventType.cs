namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
	/// <summary>
	/// describes possible types the notification can hold.<br></br>The type say what has change with the data
	/// </summary>
    public enum Plus6SyncServiceChangedEventType
    {
		/// <summary>
		/// something has been added
		/// </summary>
		Added = 1,

		/// <summary>
		/// something has been updated
		/// </summary>
		Updated,

		/// <summary>
		/// something has been deleted
		/// </summary>
		Deleted,
    }
}
