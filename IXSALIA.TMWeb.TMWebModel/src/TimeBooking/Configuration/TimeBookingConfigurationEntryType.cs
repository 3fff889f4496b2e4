namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Configuration
{
    /// <summary>
    /// Defines the type of a time booking configuration entry.
    /// </summary>
    public enum TimeBookingConfigurationEntryType
    {
        /// <summary>
        /// Numbers match TMWebPlus7BookingType only for CommonWorkBooking and OfficialAbsence.
        /// </summary>
        ComeAndGo = 1,
        CommonWorkBooking = 2,
        OfficialAbsence = 3,
        FromOpenReporting = 4,
        FromTroublePlus6 = 5,
        FromValidChangePlus6 = 6,
    }
}
