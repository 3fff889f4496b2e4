namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Rounds bookings onto a raster of RasterIntervalInMinutes, with settings per kind of booking;
    /// a kind is not rounded while its settings are null.
    /// </summary>
    public class RasterAutoBookingCorrectionSettingsDto
    {
        public RasterAutoBookingCorrectionSettingsDto()
        {
        }

        public int RasterIntervalInMinutes { get; set; }

        public RasterCorrectionSettingsForRelevantBookingDto WorkingTimeStart { get; set; }

        public RasterCorrectionSettingsForRelevantBookingDto WorkingTimeEnd { get; set; }

        public RasterCorrectionSettingsForRelevantBookingDto BreakStart { get; set; }

        public RasterCorrectionSettingsForRelevantBookingDto BreakEnd { get; set; }
    }
}
