/*
 * Two bookings that form a working time pair, together with their validity and an optional
 * adjustment. RawDuration is derived from these.
 */
using System;

using IXSALIA.TMWeb.TMWebExporter.Model.TimeBooking;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class TimeBookingPairOfTimeBalanceListDto
    {
        public TimeBookingPairOfTimeBalanceListDto()
        {
        }

        public TimeBookingOfTimeBalanceListDto First { get; set; }

        public TimeBookingOfTimeBalanceListDto Second { get; set; }

        public WorkingTimeBookingPairValidityType Validity { get; set; }

        /// <summary>
        /// True only for the Valid validity value; every other value counts as invalid.
        /// </summary>
        public bool IsValid => Validity == WorkingTimeBookingPairValidityType.Valid;

        public AdjustedBookedWorkingTimeOverviewDto? AdjustedBookedWorkingTime { get; set; }

        /// <summary>
        /// Zero for an invalid pair. Otherwise it returns the adjusted frame's duration when an
        /// adjustment exists, and falls back to Second minus First timestamp; for example, bookings
        /// at 08:00 and 12:30 give 4:30.
        /// </summary>
        public TimeSpan RawDuration
        {
            get
            {
                if (!IsValid)
                {
                    return TimeSpan.Zero;
                }

                if (AdjustedBookedWorkingTime != null)
                {
                    return AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments.Duration;
                }

                // Requires both First and Second to be set; neither has a default, so a null
                // booking throws here.
                return Second.CalculationTimestamp.Subtract(First.CalculationTimestamp);
            }
        }
    }
}
