namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Moves bookings near the start or the end of a working time period onto its boundary.
    /// </summary>
    public class WorkingTimePeriodAutoBookingCorrectionSettingsDto
    {
        public WorkingTimePeriodAutoBookingCorrectionSettingsDto()
        {
        }

        public WorkingTimePeriodCorrectionSettingsForRelevantBookingDto Start { get; set; }

        public WorkingTimePeriodCorrectionSettingsForRelevantBookingDto End { get; set; }
    }
}
