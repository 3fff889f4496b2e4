/*
 * Its constructor fixes the IncomingSync category and TimeBookingsCouldNotBeImported type for the
 * base class, and it adds the sync service type and a count.
 */
using IXSALIA.TMWeb.TMWebModel.Sync;

namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync {
    public class TimeBookingsCouldNotBeImportedErrorEntryDto : ErrorEntryDto {
        public TimeBookingsCouldNotBeImportedErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.IncomingSync, ErrorTypeOfErrorHistoryType.TimeBookingsCouldNotBeImported) {
        }

        public SyncServiceType SyncServiceType { get; set; }

        /// <summary>
        /// Stays zero until a caller sets it.
        /// </summary>
        public int AmountOfNonImportableTimeBookings { get; set; }
    }
}
