namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
	/// <summary>
	/// description of possible sync types that happen during syncing with sync service
	/// </summary>
	public enum SyncType
    {
        /// <summary>
        /// a full outgoing sync that contains all desired entities, e.g. staff, timebookings, ...
        /// </summary>
        FullOutgoingSync = 100,

        /// <summary>
        /// a outgoing sync of staff data
        /// </summary>
        OutgoingStaffSync,

        /// <summary>
        /// a outgoing sync of leave data
        /// </summary>
        OutgoingLeaveSync,

        /// <summary>
        /// a outgoing sync of time account data
        /// </summary>
        OutgoingTimeAccountSync,

        /// <summary>
        /// a outgoing sync that sets the transferred flag of transferred time bookings to allow recalculation in sync service
        /// </summary>
        OutgoingSetTransferredTimeBookingSync = 107,
    }
}
