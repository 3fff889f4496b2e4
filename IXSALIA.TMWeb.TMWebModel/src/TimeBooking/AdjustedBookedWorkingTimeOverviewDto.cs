/*
 * Bundles the working time frame left after adjustments with a total correction and the single
 * adjustment steps. MinimumTimeBookingPairDto reads WorkingTimeAfterAdjustments for its adjusted
 * frame.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class AdjustedBookedWorkingTimeOverviewDto {

        public AdjustedBookedWorkingTimeOverviewDto() {
        }

        public ITimeFrame WorkingTimeAfterAdjustments { get; set; }

        public TimeSpan Correction { get; set; }

        public IEnumerable<BookedWorkingTimeAdjustmentDto> WorkingTimeAdjustments { get; set; }

    }
}
