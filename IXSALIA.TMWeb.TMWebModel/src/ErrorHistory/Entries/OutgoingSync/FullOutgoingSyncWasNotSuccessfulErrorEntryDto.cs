/*
 * Its constructor fixes the OutgoingSync category and FullOutgoingSyncWasNotSuccessful type for
 * the base class, and SyncServiceType is the only data it adds.
 */
using IXSALIA.TMWeb.TMWebModel.Sync;

namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync {
    public class FullOutgoingSyncWasNotSuccessfulErrorEntryDto : ErrorEntryDto {
        public FullOutgoingSyncWasNotSuccessfulErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.OutgoingSync, ErrorTypeOfErrorHistoryType.FullOutgoingSyncWasNotSuccessful) {
        }

        /// <summary>
        /// type of service which caused the error
        /// </summary>
        public SyncServiceType SyncServiceType { get; set; }
    }
}
