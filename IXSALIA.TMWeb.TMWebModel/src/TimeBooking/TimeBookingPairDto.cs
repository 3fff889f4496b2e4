using System;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class TimeBookingPairDto : MinimumTimeBookingPairDto<TimeBookingDto> {

        public TimeBookingPairDto() {
        }

        public TimeBookingPairDto(Date workingDay) : this() {
            this.WorkingDay = workingDay;
        }
         
        /// <summary>
        /// Chains to the working day constructor, then sets the same working day again.
        /// </summary>
        public TimeBookingPairDto(TimeBookingDto first, TimeBookingDto second, Date workingDay) : this(workingDay) {
            this.First = first;
            this.Second = second;
            this.WorkingDay = workingDay;
        }

        /// <summary>
        /// Duration after adjustments when present, otherwise the raw duration, which is zero for
        /// an incomplete pair.
        /// </summary>
        public TimeSpan RawDurationAfterAdjustments =>
            this.AdjustedBookedWorkingTime?.WorkingTimeAfterAdjustments?.Duration ?? base.RawDuration;

        /// <summary>
        /// Staff of the first booking, or of the second when the first is missing or has no staff.
        /// </summary>
        public StaffDto Staff => First?.Staff ?? Second?.Staff;

		/// <summary>
		/// duration between the calculation timestamps of the first and second <see cref="TimeBookingDto"/>. Differs from <see cref="MinimumTimeBookingPairDto{TimeBookingDtoT}.RawDuration"/> because of client side adjustment of booking time due to misconfigured terminals or due to server adjustments
		/// </summary>
		public TimeSpan Duration { get; set; }
		
        public override string ToString() {
            return $"{base.ToString()}, raw duration after adjustments = {RawDurationAfterAdjustments}";
        }

    }
}
