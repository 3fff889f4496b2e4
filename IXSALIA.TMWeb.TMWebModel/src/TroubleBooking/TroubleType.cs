namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking
{
    /// <summary>
    /// Defines the type of a trouble booking.
    /// </summary>
    public enum TroubleType
    {
        UnknownError = 1,
        StaffIsUnknown = 2,
        BookingTypeNotSupported = 3,
        /// <summary>
        /// Closed time accounts reject new bookings, so these end up as trouble bookings.
        /// </summary>
        TimestampIsInsideClosedTimeAccount = 4,
        StaffIsDeactivated = 5,
        StaffNotFoundViaUid = 6,
        TimeBookingCannotBeCreated = 7,
        InvalidUid = 8
    }
}
