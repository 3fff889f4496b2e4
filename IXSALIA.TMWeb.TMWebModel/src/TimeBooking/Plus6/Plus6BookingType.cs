namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6
{
    /// <summary>
    /// Defines the type of a Plus 6 booking.
    /// </summary>
    public enum Plus6BookingType
    {
        /// <summary>
        /// Implicit numbering gives 0, 1, 2 here, so Come and Go do not match the Plus7 values 2
        /// and 3.
        /// </summary>
        [Plus6Booking("@")] CommonWorkBooking,
        [Plus6Booking("+")] Come,
        [Plus6Booking("-")] Go,
        /// <summary>
        /// The explicit 4 skips 3 and lines up OfficialAbsence with the Plus7 enum.
        /// </summary>
        [Plus6Booking("*")] OfficialAbsence = 4,
        Unknown = 100
    }
}
