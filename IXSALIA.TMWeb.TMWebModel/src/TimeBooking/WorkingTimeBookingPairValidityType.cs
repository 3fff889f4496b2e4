namespace IXSALIA.TMWeb.TMWebModel.TimeBooking
{
    /// <summary>
    /// Defines the validity of a booking pair.
    /// </summary>
    public enum WorkingTimeBookingPairValidityType
    {
        /// <summary>
        /// A pair missing one side is kept with this state rather than dropped.
        /// </summary>
        Valid = 1,
        FirstBookingIsMissing = 2,
        SecondBookingIsMissing = 3,
    }
}
