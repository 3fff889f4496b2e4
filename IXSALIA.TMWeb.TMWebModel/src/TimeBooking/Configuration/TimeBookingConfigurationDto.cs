/*
 * Holds the time booking configuration as a sequence of entries, each an entry type with an
 * activation flag.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Configuration {
    public class TimeBookingConfigurationDto {
        
        public TimeBookingConfigurationDto() {
        }

        public IEnumerable<TimeBookingConfigurationEntryDto> Entries { get; set; }
        
    }
}
