namespace IXSALIA.TMWeb.TMWebModel.TimeBooking
{
    /// <summary>
    /// Defines why the absolute times of a booking pair were adjusted
    /// </summary>
    public enum AdjustmentReasonType
    {
        /// <summary>
        /// Each value names the automatic correction that moved the absolute times of a booking
        /// pair.
        /// </summary>
        OffsetAutoBookingCorrection = 1,
        WorkingTimePeriodAutoBookingCorrection = 2,
        RasterAutoBookingCorrection = 3
    }
}
