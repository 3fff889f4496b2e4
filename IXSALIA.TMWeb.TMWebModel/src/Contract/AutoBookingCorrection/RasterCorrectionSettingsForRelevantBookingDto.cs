using System;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// Raster settings of one kind of booking.
    /// </summary>
    public class RasterCorrectionSettingsForRelevantBookingDto
    {
        public RasterCorrectionSettingsForRelevantBookingDto()
        {
        }

        public TimeSpan Threshold { get; set; }
    }
}
