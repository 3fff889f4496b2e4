using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking
{
    /// <summary>
    /// Change of a time booking; a creation has no old, a deletion no new time booking.
    /// </summary>
    public class ChangeHistoryEntryForTimeBookingDto : ChangeHistoryEntryDto
    {
        public TimeBookingChangeType ChangeType { get; set; }

        public TimeBookingDto OldTimeBooking { get; set; }

        public TimeBookingDto NewTimeBooking { get; set; }
    }
}
