namespace IXSALIA.TMWeb.Plus6Utils.SyncVersion
{
	/// <summary>
	/// describes the sync version compatibility with sync service connection
	/// </summary>
    public enum Plus6SyncServiceCompatibilityType
    {
		/// <summary>
		/// versions are fully compatible
		/// </summary>
		FullyCompatible = 1,

		/// <summary>
		/// compatible only with minor restrictions
		/// </summary>
		MinorCompatible,

		/// <summary>
		/// not compatible
		/// </summary>
		NotCompatible,

		/// <summary>
		/// no sync service connected
		/// </summary>
		Indeterminate
    }
}
