namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking
{
    /// <summary>
    /// Defines the type of a trouble booking.
    /// </summary>
    public enum TroubleBookingType
    {
        /// <summary>
        /// Tells which terminal format produced the faulty booking.
        /// </summary>
        Plus6 = 1,
        Plus7 = 2
    }
}
