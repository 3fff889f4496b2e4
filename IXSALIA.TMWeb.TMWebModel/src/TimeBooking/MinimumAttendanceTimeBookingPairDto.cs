using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    // note: The AttendanceTimeBookingPairDto is needed to present a list of time bookings in TimeAdmin that can be displayed in TimeClient. 
    public abstract class MinimumAttendanceTimeBookingPairDto<TimeBookingDtoT> where TimeBookingDtoT : CalculationTimeBookingDto {

        /// <summary>
        /// Read-only reference initialised empty, so callers add to it and never meet null.
        /// </summary>
        public IList<TimeBookingDtoT> TimeBookings { get; } = new List<TimeBookingDtoT>();

        protected MinimumAttendanceTimeBookingPairDto() {
        }

        public Date WorkingDay { get; set; }

        public AttendanceStatusType AttendanceStatusType { get; set; }
        
        public TimeBookingDtoT First { get; set; }

        public TimeBookingDtoT Second { get; set; }

        /// <summary>
        /// Both bookings must be present; RawDuration is zero otherwise.
        /// </summary>
        public bool IsComplete => this.First != null && this.Second != null; // note: is true if the first and second booking are not null
        
        public TimeSpan RawDuration {
            get {
                if (!this.IsComplete) {
                    return TimeSpan.Zero;
                }
                // Second minus first; negative if the second booking lies earlier. Example: 08:00
                // to 16:30 gives 8:30.
                return this.Second.CalculationTimestamp.Subtract(this.First.CalculationTimestamp);
            }
        }
        public ITimeFrame ToTimeFrame() {
            if (this.First == null || this.Second == null) {
                // A half-open pair has no end, so it cannot become a time frame.
                throw new InvalidOperationException("first and second time booking of time booking pair must not be null for getting the pair as TimeRange");
            }
            // Uses local times of the raw calculation timestamps, unlike the non-attendance pair,
            // which converts them first.
            return new TimeFrame(this.First.CalculationTimestamp.LocalDateTime, this.Second.CalculationTimestamp.LocalDateTime, IntervalEdge.Open);
        }
    }
}
