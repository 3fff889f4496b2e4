/*
 * Declares the error history contract. It reads all entries and an overall state, and creates and
 * fetches each specific entry kind. It deletes entries singly, by category or all at once, and
 * limits how many entries one error type may keep. It is also observable, so subscribers receive
 * batches of ErrorEntryChangedEvent values. Each create method takes and returns the same concrete
 * DTO type, and each get method looks that type up by a long entry id.
 */
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebUtils;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.GeneralSync;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory
{
    /// <summary>
    /// The observable payload is an IEnumerable, so one notification carries a collection of change
    /// events rather than a single event.
    /// </summary>
    public interface IErrorHistoryCore : ITMWebObservable<IEnumerable<ErrorEntryChangedEvent>>
    {
        /// <summary>
        /// Entries come back as the general ErrorEntryDto, while the typed getters below each
        /// return one concrete entry DTO for one id.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> GetErrorEntriesAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Gives a summary state object instead of the entries themselves.
        /// </summary>
        Task<ErrorHistoryStateDto> GetErrorHistoryStateAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// This pair and the next one cover time account closing, with one entry kind for faulty
        /// configuration and one for an internal error.
        /// </summary>
        Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto> CreateCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto> GetCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto> CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto> GetCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// The create method takes a fully built DTO and hands back a DTO of the same type, which
        /// is the form that the matching getter returns by id.
        /// </summary>
        Task<TimeBookingsCouldNotBeImportedErrorEntryDto> CreateTimeBookingsCouldNotBeImportedErrorEntryAsync(TimeBookingsCouldNotBeImportedErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<TimeBookingsCouldNotBeImportedErrorEntryDto> GetTimeBookingsCouldNotBeImportedErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Each kind of outgoing sync has its own entry DTO and its own create and get pair: the
        /// full sync, then time booking, leave, time account and staff syncs.
        /// </summary>
        Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto> CreateFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(FullOutgoingSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto> GetFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto> GetOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> GetOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto> GetOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(OutgoingStaffSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> GetOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Records that the sync service was not connected, which is separate from the failures of
        /// individual syncs above.
        /// </summary>
        Task<SyncServiceWasNotConnectedErrorEntryDto> CreateSyncServiceWasNotConnectedErrorEntryAsync(SyncServiceWasNotConnectedErrorEntryDto errorEntry, CancellationToken cancellationToken = default);
        Task<SyncServiceWasNotConnectedErrorEntryDto> GetSyncServiceWasNotConnectedErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// The delete methods return ErrorEntryDto values: one for the single-entry variant and a
        /// collection for the other two.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> DeleteAllErrorEntriesAsync(CancellationToken cancellationToken = default);
        Task<ErrorEntryDto> DeleteSingleErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Deletion here is scoped by ErrorCategoryOfErrorHistoryType, while the limiting call
        /// below takes ErrorTypeOfErrorHistoryType, so the two filter on different enums.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> DeleteErrorEntriesOfCategoryAsync(ErrorCategoryOfErrorHistoryType categoryType, CancellationToken cancellationToken = default);
        /// <summary>
        /// Works on one error type with an int limit and returns a collection of ErrorEntryDto
        /// values.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> EnsureMaximalAmountOfErrorEntriesOfTypeAsync(ErrorTypeOfErrorHistoryType errorType, int maximumAmountOfEntries, CancellationToken cancellationToken = default);
    }
}
