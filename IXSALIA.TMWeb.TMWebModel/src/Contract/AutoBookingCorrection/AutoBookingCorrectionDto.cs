namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Settings of a contract to correct booked working times automatically; each way is off while
    /// its settings are null.
    /// </summary>
    public class AutoBookingCorrectionDto
    {
        public AutoBookingCorrectionDto()
        {
        }

        public OffsetAutoBookingCorrectionSettingsDto ViaOffset { get; set; }

        public WorkingTimePeriodAutoBookingCorrectionSettingsDto ViaWorkingTimePeriod { get; set; }

        public RasterAutoBookingCorrectionSettingsDto ViaRaster { get; set; }
    }
}
