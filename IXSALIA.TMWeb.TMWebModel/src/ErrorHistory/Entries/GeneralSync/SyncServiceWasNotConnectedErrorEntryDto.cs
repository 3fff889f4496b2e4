/*
 * Error entry without extra fields, fixing the GeneralSync category and SyncServiceWasNotConnected
 * type for its base.
 */
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.GeneralSync {
    public class SyncServiceWasNotConnectedErrorEntryDto : ErrorEntryDto {
        public SyncServiceWasNotConnectedErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.GeneralSync, ErrorTypeOfErrorHistoryType.SyncServiceWasNotConnected) {
        }
    }
}
