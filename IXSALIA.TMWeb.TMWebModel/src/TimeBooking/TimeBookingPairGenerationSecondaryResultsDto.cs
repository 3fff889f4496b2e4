/*
 * Side results of booking pair generation, held as two sequences: the deleted time bookings and
 * the working day definitions.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class TimeBookingPairGenerationSecondaryResultsDto {
        
        public TimeBookingPairGenerationSecondaryResultsDto() {
        }

        public IEnumerable<TimeBookingDto> DeletedTimeBookings { get; set; }

        public IEnumerable<WorkingDayDefinitionDto> WorkingDayDefinitions { get; set; }

    }
}
