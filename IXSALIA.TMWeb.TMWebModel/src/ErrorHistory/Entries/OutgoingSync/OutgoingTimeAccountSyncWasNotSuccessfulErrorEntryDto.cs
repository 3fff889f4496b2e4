/*
 * Its constructor fixes the OutgoingSync category and OutgoingTimeAccountSyncWasNotSuccessful type
 * for the base class, and it adds the sync service type, affected staff and change event.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Sync;

namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync {
    public class OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto : ErrorEntryDto {
        public OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.OutgoingSync, ErrorTypeOfErrorHistoryType.OutgoingTimeAccountSyncWasNotSuccessful) {
        }

        /// <summary>
        /// type of service which caused the error
        /// </summary>
        public SyncServiceType SyncServiceType { get; set; }

        /// <summary>
        /// Nothing here initializes this collection, so it stays null until a caller assigns it.
        /// </summary>
        public IEnumerable<BasicStaffDto> Staff { get; set; }

        public SyncServiceChangedEventType ChangedEvent { get; set; }
    }
}
