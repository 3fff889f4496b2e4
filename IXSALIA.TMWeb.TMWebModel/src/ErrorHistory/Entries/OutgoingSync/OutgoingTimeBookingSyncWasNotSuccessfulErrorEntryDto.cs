/*
 * Its constructor fixes the OutgoingSync category and OutgoingTimeBookingSyncWasNotSuccessful type
 * for the base class, and it adds the sync service type, the affected time bookings and the change
 * event.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Sync;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync {
    public class OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto : ErrorEntryDto {
        public OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.OutgoingSync, ErrorTypeOfErrorHistoryType.OutgoingTimeBookingSyncWasNotSuccessful) {
        }

        /// <summary>
        /// type of service which caused the error
        /// </summary>
        public SyncServiceType SyncServiceType { get; set; }

        /// <summary>
        /// Nothing here initializes this collection, so it stays null until a caller assigns it.
        /// </summary>
        public IEnumerable<BasicTimeBookingDto> TimeBookings { get; set; }

        public SyncServiceChangedEventType ChangedEvent { get; set; }
    }
}
