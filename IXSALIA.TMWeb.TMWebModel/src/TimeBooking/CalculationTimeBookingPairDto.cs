using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    // note: needed for accessing time booking pairs of a staff used in booking sync 
    public class CalculationTimeBookingPairDto : MinimumTimeBookingPairDto<CalculationTimeBookingDto> {

        public CalculationTimeBookingPairDto() {
        }

        /// <summary>
        /// Pairs two calculation bookings of one working day; Duration is not computed here and
        /// stays zero until set.
        /// </summary>
        public CalculationTimeBookingPairDto(CalculationTimeBookingDto first, CalculationTimeBookingDto second, Date workingDay) {
            this.First = first;
            this.Second = second;
            this.WorkingDay = workingDay;
        }

        /// <summary>
        /// duration between the calculation timestamps of the first and second <see cref="CalculationTimeBookingDto"/>. Differs from <see cref="MinimumTimeBookingPairDto{TimeBookingDtoT}.RawDuration"/> because of client side adjustment of booking time due to misconfigured terminals or due to server adjustments
        /// </summary>
        public TimeSpan Duration { get; set; }
        
    }
}
