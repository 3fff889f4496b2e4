/*
 * A single configuration entry, an entry type and its activation flag, as held in
 * TimeBookingConfigurationDto.Entries.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Configuration {
    public class TimeBookingConfigurationEntryDto {

        public TimeBookingConfigurationEntryDto() {
        }

        public TimeBookingConfigurationEntryType EntryType { get; set; }

        public bool IsActivated { get; set; }
    }
}
