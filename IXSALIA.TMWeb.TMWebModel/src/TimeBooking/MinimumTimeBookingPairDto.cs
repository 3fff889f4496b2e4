/*
 * Base for booking pairs over a calculation booking type: a working day, a first and second
 * booking, a validity and optional adjustment data. RawDuration and ToTimeFrame both work from the
 * two calculation timestamps. AdjustedToTimeFrame prefers the frame after adjustments when one
 * exists. CompareTo orders pairs by the first booking's timestamp, then the second's, and sorts
 * missing bookings before present ones.
 */
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.Utils;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    // note: needed for accessing time booking pairs of a staff used in booking sync 
    public abstract class MinimumTimeBookingPairDto<TimeBookingDtoT> : IComparable<MinimumTimeBookingPairDto<TimeBookingDtoT>>
        where TimeBookingDtoT : CalculationTimeBookingDto {

        /// <summary>
        /// Settable list, empty by default. It is separate from First and Second, and nothing here
        /// keeps the list and those two properties in step.
        /// </summary>
        public IList<TimeBookingDtoT> TimeBookings { get; set; } = new List<TimeBookingDtoT>();

        protected MinimumTimeBookingPairDto() {
        }

        public Date WorkingDay { get; set; }

        public TimeBookingDtoT First { get; set; }

        public TimeBookingDtoT Second { get; set; }

        public WorkingTimeBookingPairValidityType Validity { get; set; }

        public bool IsValid => this.Validity == WorkingTimeBookingPairValidityType.Valid;

        public AdjustedBookedWorkingTimeOverviewDto AdjustedBookedWorkingTime { get; set; }
        
        /// <summary>
        /// Zero if either booking is missing. Otherwise it is the second calculation timestamp
        /// minus the first, e.g. 08:00 to 12:30 gives 4:30, and it is negative if the second is
        /// earlier.
        /// </summary>
        public virtual TimeSpan RawDuration {
            get {
                if (this.First == null || this.Second == null) {
                    return TimeSpan.Zero;
                }
                return this.Second.CalculationTimestamp.Subtract(this.First.CalculationTimestamp);
            }
        }

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        public ITimeFrame ToTimeFrame() {
            // Unlike RawDuration, a missing booking here is an error and not a zero-length result.
            if (this.First == null || this.Second == null) {
                throw new InvalidOperationException("first or second time booking must not be null");
            }

            // Both timestamps go through ToCalculationTimestamp before being turned into local
            // times for an open-edged frame.
            var calculationStart = First.CalculationTimestamp.ToCalculationTimestamp();
            var calculationEnd = Second.CalculationTimestamp.ToCalculationTimestamp();

            return new TimeFrame(calculationStart.LocalDateTime, calculationEnd.LocalDateTime, IntervalEdge.Open);
        }

        public ITimeFrame AdjustedToTimeFrame() {
            // Falls back to the unadjusted frame when there is no adjustment overview or no frame
            // after adjustments, so it can still throw when a booking is missing.
            if (AdjustedBookedWorkingTime == null || AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments == null) {
                return ToTimeFrame();
            }
            return AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments;
        }

        public override string ToString() {
            return $"first = {First}, second = {Second}, raw duration = {RawDuration}";
        }

        /// <summary>
        /// other must not be null, since its First and Second are read directly. The second
        /// bookings are only compared when the first ones tie.
        /// </summary>
        public int CompareTo(MinimumTimeBookingPairDto<TimeBookingDtoT> other) {
            int firstComparison = CompareTimeBookings(this.First, other.First);
            if (firstComparison != 0) {
                return firstComparison;
            }

            return CompareTimeBookings(this.Second, other.Second);
        }

        /// <summary>
        /// A null booking sorts before any present booking, and two nulls tie. For example, a pair
        /// with no First sorts before one whose First is at 08:00.
        /// </summary>
        private static int CompareTimeBookings(TimeBookingDtoT first, TimeBookingDtoT second) {
            if (first == null && second == null) {
                return 0;
            }
            if (first != null && second == null) {
                return 1;
            }
            if (first == null && second != null) {
                return -1;
            }
            return first.CalculationTimestamp.CompareTo(second.CalculationTimestamp);
        }
    }
}
