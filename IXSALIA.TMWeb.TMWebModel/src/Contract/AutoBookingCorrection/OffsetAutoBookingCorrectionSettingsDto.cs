namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Offsets applied to bookings, separately for online and terminal bookings.
    /// </summary>
    public class OffsetAutoBookingCorrectionSettingsDto
    {
        public OffsetAutoBookingCorrectionSettingsDto()
        {
        }

        public OffsetAutoBookingCorrectionSettingsForBookingOriginDto OnlineBookings { get; set; }

        public OffsetAutoBookingCorrectionSettingsForBookingOriginDto TerminalBookings { get; set; }
    }
}
