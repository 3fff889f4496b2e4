using System;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Which working time period a booking is moved onto, and how far before and after its boundary
    /// a booking is caught.
    /// </summary>
    public class WorkingTimePeriodCorrectionSettingsForRelevantBookingDto
    {
        public WorkingTimePeriodCorrectionSettingsForRelevantBookingDto()
        {
        }

        public WorkingTimePeriodForAutoBookingCorrectionType WorkingTimePeriod { get; set; }

        public TimeSpan? Before { get; set; }

        public TimeSpan? After { get; set; }
    }
}
