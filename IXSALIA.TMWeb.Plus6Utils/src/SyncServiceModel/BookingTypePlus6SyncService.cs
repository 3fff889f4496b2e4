namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
	/// <summary>
	/// describes booking types of plus6
	/// </summary>
	public enum BookingTypePlus6SyncService : int
	{
		/// <summary>
		/// common workbooking
		/// </summary>
		CommonWorkBooking = 0,

		/// <summary>
		/// comebooking
		/// </summary>
		Come = 1,

		/// <summary>
		/// gobooking
		/// </summary>
		Go = 2,

		/// <summary>
		/// officialAbsence
		/// </summary>
		OfficialAbsence = 4,

		/// <summary>
		/// unknown
		/// </summary>
		Unknown = 0x64
	}
}
