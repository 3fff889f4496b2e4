using System;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Offsets moving the start and the end of the booked working times; null means no offset.
    /// </summary>
    public class OffsetAutoBookingCorrectionSettingsForBookingOriginDto
    {
        public OffsetAutoBookingCorrectionSettingsForBookingOriginDto()
        {
        }

        public TimeSpan? StartOffset { get; set; }

        public TimeSpan? EndOffset { get; set; }
    }
}
