namespace IXSALIA.TMWeb.TMWebModel.TimeBooking
{
    /// <summary>
    /// Defines the deletion state of time bookings for filtering of lists
    /// </summary>
    public enum TimeBookingDeletionStateForFiltering
    {
        /// <summary>
        /// Ignored lets a list filter show bookings regardless of their deletion state.
        /// </summary>
        NotDeleted = 1,
        Deleted = 2,
        Ignored = 3
    }
}
