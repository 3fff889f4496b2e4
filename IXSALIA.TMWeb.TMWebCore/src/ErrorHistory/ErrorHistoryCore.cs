/*
 * Records error entries for the error history, removes them, and reports each change to subscribed
 * observers. Every create method runs one ReadCommitted transaction: it stores the entry through
 * the data accessor, reports it as Added, then trims entries of the same error type down to
 * MaximalAmountOfErrorEntriesOfType and reports the removed ones as Deleted. Delete methods also
 * reset the e-mail state of the affected error categories in the notification settings accessor
 * before reporting. Lookups pass straight to the accessor without a transaction. All notifications
 * go through one shared observer list and are handed to background tasks, so callers never wait
 * for observers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.GeneralSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebCore.ErrorHistory;

/// <summary>
/// Acts as the transactional layer over the two data accessors and as the observable source of
/// ErrorEntryChangedEvent batches. Each change produces exactly one batch per observer, even when a
/// batch holds several entries.
/// </summary>
public class ErrorHistoryCore : TransactionCore, IErrorHistoryCore,
    ITMWebObservable<IEnumerable<ErrorEntryChangedEvent>>, IObservable<IEnumerable<ErrorEntryChangedEvent>> {
    /// <summary>
    /// Shared by all instances and used only to log entries reported as Added.
    /// </summary>
    private static readonly ILogger logger = LoggingFactory.CreateLogger<ErrorHistoryCore>();

    /// <summary>
    /// Upper limit on stored entries per error type, applied after every create. With 10 entries of
    /// a type already stored, creating an eleventh gives the accessor 11 entries against a limit of
    /// 10, so it removes one, and observers get a Deleted batch for it. Which entry goes is decided
    /// by the accessor.
    /// </summary>
    public const int MaximalAmountOfErrorEntriesOfType = 10;

    /// <summary>
    /// Stores, reads, deletes and trims the error entries themselves.
    /// </summary>
    private readonly IErrorHistoryDataAccessor errorHistoryDataAccessor;
    /// <summary>
    /// Holds the per-category e-mail state that every delete path resets.
    /// </summary>
    private readonly IErrorHistoryUserNotificationSettingsDataAccessor errorHistoryUserNotificationSettingsDataAccessor;

    /// <summary>
    /// Both accessors are kept as given; observers are added later through Subscribe or
    /// SubscribeMany.
    /// </summary>
    public ErrorHistoryCore(IErrorHistoryDataAccessor errorHistoryDataAccessor,
        IErrorHistoryUserNotificationSettingsDataAccessor errorHistoryUserNotificationSettingsDataAccessor) {
        this.errorHistoryDataAccessor = errorHistoryDataAccessor;
        this.errorHistoryUserNotificationSettingsDataAccessor = errorHistoryUserNotificationSettingsDataAccessor;
    }


    /// <summary>
    /// Plain pass-through read with no transaction and no notification, as are all Get methods
    /// here.
    /// </summary>
    public Task<IEnumerable<ErrorEntryDto>> GetErrorEntriesAsync(CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetErrorEntriesAsync(cancellationToken);
    }

    public Task<ErrorHistoryStateDto> GetErrorHistoryStateAsync(CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetErrorHistoryStateAsync(cancellationToken);
    }

    public Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto>
        CreateCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(
            CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default) {
        // ReadCommitted wraps the insert and the trimming that follows, so both run in the same
        // transaction.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(
                        errorEntry,
                        cancellationToken);

                // Observers hear about the new entry before trimming, so a single create can
                // produce an Added batch followed by a Deleted batch.
                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trimming must follow the insert so that the new entry counts towards the limit
                // of its type.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.CannotCloseTimeAccountsDueToFaultyConfiguration,
                    cancellationToken);

                // The accessor's returned entry is handed back rather than the input DTO, since it
                // comes back from the store.
                return createdErrorEntry;
            });
    }

    /// <summary>
    /// Reads one entry of this concrete type by its id.
    /// </summary>
    public Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto>
        GetCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(long errorEntryId,
            CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    public Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto>
        CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(
            CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default) {
        // Same insert, notify and trim sequence as the faulty-configuration variant, applied to
        // the internal-error type.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(
                        errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Only entries of CannotCloseTimeAccountsDueToInternalError are counted and
                // trimmed here, not the whole category.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.CannotCloseTimeAccountsDueToInternalError,
                    cancellationToken);
                return createdErrorEntry;
            });
    }

    public Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto>
        GetCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(long errorEntryId,
            CancellationToken cancellationToken = default) {
        // Reads one internal-error entry by its id.
        return
            errorHistoryDataAccessor.GetCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(errorEntryId,
                cancellationToken);
    }

    public Task<TimeBookingsCouldNotBeImportedErrorEntryDto> CreateTimeBookingsCouldNotBeImportedErrorEntryAsync(
        TimeBookingsCouldNotBeImportedErrorEntryDto errorEntry,
        CancellationToken cancellationToken = default) {
        // Follows the same transactional insert, notify and trim sequence for failed time booking
        // imports.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateTimeBookingsCouldNotBeImportedErrorEntryAsync(errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // The limit is applied per error type, so entries of other types in the same
                // category are not counted.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.TimeBookingsCouldNotBeImported,
                    cancellationToken);
                return createdErrorEntry;
            });
    }

    public Task<TimeBookingsCouldNotBeImportedErrorEntryDto> GetTimeBookingsCouldNotBeImportedErrorEntryAsync(
        long errorEntryId, CancellationToken cancellationToken = default) {
        // Reads one failed-import entry by its id.
        return errorHistoryDataAccessor.GetTimeBookingsCouldNotBeImportedErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    public Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto>
        CreateFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(
            FullOutgoingSyncWasNotSuccessfulErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default) {
        // Same create sequence, for a full outgoing sync that failed.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trims only FullOutgoingSyncWasNotSuccessful entries to the shared limit.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.FullOutgoingSyncWasNotSuccessful,
                    cancellationToken);

                return createdErrorEntry;
            });
    }

    public Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto>
        GetFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId,
            CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    /// <summary>
    /// Same create sequence, for a failed outgoing time booking sync.
    /// </summary>
    public Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto>
        CreateOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(
            OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default) {
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(
                        errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trims only OutgoingTimeBookingSyncWasNotSuccessful entries.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.OutgoingTimeBookingSyncWasNotSuccessful,
                    cancellationToken);

                return createdErrorEntry;
            });
    }

    public Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto>
        GetOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId,
            CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    public Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(
        OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default) {
        // Same create sequence, for a failed outgoing leave sync.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry = await errorHistoryDataAccessor
                    .CreateOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(
                        errorEntry, cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trims only OutgoingLeaveSyncWasNotSuccessful entries.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.OutgoingLeaveSyncWasNotSuccessful,
                    cancellationToken);
                return createdErrorEntry;
            });
    }

    public Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> GetOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(
        long errorEntryId, CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    public Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto>
        CreateOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(
            OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default) {
        // Same create sequence, for a failed outgoing time account sync.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(
                        errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trims only OutgoingTimeAccountSyncWasNotSuccessful entries.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.OutgoingTimeAccountSyncWasNotSuccessful,
                    cancellationToken);

                return createdErrorEntry;
            });
    }

    public Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto>
        GetOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId,
            CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    public Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(
        OutgoingStaffSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default) {
        // Same create sequence, for a failed outgoing staff sync.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trims only OutgoingStaffSyncWasNotSuccessful entries.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.OutgoingStaffSyncWasNotSuccessful, cancellationToken);
                return createdErrorEntry;
            });
    }

    public Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> GetOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(
        long errorEntryId, CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(errorEntryId,
            cancellationToken);
    }

    public Task<SyncServiceWasNotConnectedErrorEntryDto> CreateSyncServiceWasNotConnectedErrorEntryAsync(
        SyncServiceWasNotConnectedErrorEntryDto errorEntry, CancellationToken cancellationToken = default) {
        // Same create sequence, for a sync service that was not connected.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                var createdErrorEntry =
                    await errorHistoryDataAccessor.CreateSyncServiceWasNotConnectedErrorEntryAsync(errorEntry,
                        cancellationToken);

                InformObservers(ChangedEventType.Added, createdErrorEntry);

                // Trims only SyncServiceWasNotConnected entries.
                await EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
                    ErrorTypeOfErrorHistoryType.SyncServiceWasNotConnected, cancellationToken);
                return createdErrorEntry;
            });
    }

    public Task<SyncServiceWasNotConnectedErrorEntryDto> GetSyncServiceWasNotConnectedErrorEntryAsync(
        long errorEntryId, CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.GetSyncServiceWasNotConnectedErrorEntryAsync(errorEntryId, cancellationToken);
    }

    /// <summary>
    /// Clears the whole history in one transaction and returns what the accessor reports as
    /// deleted.
    /// </summary>
    public Task<IEnumerable<ErrorEntryDto>> DeleteAllErrorEntriesAsync(CancellationToken cancellationToken = default) {
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                // Resets the e-mail state of every category value the enum defines, one awaited
                // call at a time, whether or not that category had entries. This runs before the
                // delete.
                foreach (var errorCategory in EnumUtils.GetValues<ErrorCategoryOfErrorHistoryType>())
                    await errorHistoryUserNotificationSettingsDataAccessor.ResetEmailStateForErrorCategoryAsync(
                        errorCategory, cancellationToken);

                var deletedErrorEntries =
                    await errorHistoryDataAccessor.DeleteAllErrorEntriesAsync(cancellationToken);

                // All removed entries go out as one Deleted batch rather than one batch per entry.
                InformObservers(ChangedEventType.Deleted, deletedErrorEntries);

                return deletedErrorEntries;
            });
    }

    /// <summary>
    /// Deletes by id and returns the removed entry.
    /// </summary>
    public Task<ErrorEntryDto> DeleteSingleErrorEntryAsync(long errorEntryId,
        CancellationToken cancellationToken = default) {
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                // The delete has to run first, because the category to reset is only known from
                // the entry the accessor returns.
                var deletedErrorEntry =
                    await errorHistoryDataAccessor.DeleteSingleErrorEntryAsync(errorEntryId,
                        cancellationToken);

                // Only the category of the removed entry is reset; other categories keep their
                // e-mail state.
                await errorHistoryUserNotificationSettingsDataAccessor.ResetEmailStateForErrorCategoryAsync(
                    deletedErrorEntry.Category, cancellationToken);

                InformObservers(ChangedEventType.Deleted, deletedErrorEntry);

                return deletedErrorEntry;
            });
    }

    /// <summary>
    /// Removes every entry of one category in a single transaction.
    /// </summary>
    public Task<IEnumerable<ErrorEntryDto>> DeleteErrorEntriesOfCategoryAsync(ErrorCategoryOfErrorHistoryType categoryType,
        CancellationToken cancellationToken = default) {
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () => {
                // Here the category is given by the caller, so its e-mail state is reset before
                // the entries are deleted.
                await errorHistoryUserNotificationSettingsDataAccessor.ResetEmailStateForErrorCategoryAsync(
                    categoryType,
                    cancellationToken);

                var deletedErrorEntries =
                    await errorHistoryDataAccessor.DeleteErrorEntriesOfCategoryAsync(categoryType, cancellationToken);

                // The whole category's removed entries are reported as one Deleted batch.
                InformObservers(ChangedEventType.Deleted, deletedErrorEntries);

                return deletedErrorEntries;
            });
    }

    /// <summary>
    /// Public trimming with a caller-chosen limit that only delegates: it opens no transaction of
    /// its own and informs no observers, so a caller using it directly must report the returned
    /// entries itself.
    /// </summary>
    public Task<IEnumerable<ErrorEntryDto>> EnsureMaximalAmountOfErrorEntriesOfTypeAsync(ErrorTypeOfErrorHistoryType errorType,
        int maximumAmountOfEntries, CancellationToken cancellationToken = default) {
        return errorHistoryDataAccessor.EnsureMaximalAmountOfErrorEntriesOfTypeAsync(errorType, maximumAmountOfEntries,
            cancellationToken);
    }

    /// <summary>
    /// Used by every create method to apply the fixed per-type limit. It runs inside the caller's
    /// transaction and adds the notification that the public method leaves out.
    /// </summary>
    private async Task EnsureSpecifiedMaximalAmountOfErrorEntriesOfTypeWithInformingObserversAsync(
        ErrorTypeOfErrorHistoryType errorType, CancellationToken cancellationToken = default) {
        // Passes the class-wide limit of 10 instead of a caller value.
        var deletedErrorEntries = await
            EnsureMaximalAmountOfErrorEntriesOfTypeAsync(errorType, MaximalAmountOfErrorEntriesOfType,
                cancellationToken);

        // Called even when nothing was trimmed; with no removed entries the batch is empty, but
        // each observer is still sent it.
        InformObservers(ChangedEventType.Deleted, deletedErrorEntries);
    }

    #region Management of observers for Observer Pattern

    /// <summary>
    /// Shared by Subscribe, the Unsubscriber it hands out, and InformObservers.
    /// </summary>
    private readonly IList<IObserver<IEnumerable<ErrorEntryChangedEvent>>> observers =
        new List<IObserver<IEnumerable<ErrorEntryChangedEvent>>>();

    /// <summary>
    /// Subscribes each array element in turn, so duplicates in the array or already-subscribed
    /// observers are added only once.
    /// </summary>
    public void SubscribeMany(IObserver<IEnumerable<ErrorEntryChangedEvent>>[] observers) {
        foreach (var observer in observers) Subscribe(observer);
    }

    /// <summary>
    /// The Contains check keeps an observer from receiving each batch twice. An Unsubscriber is
    /// returned even when the observer was already present.
    /// </summary>
    public IDisposable Subscribe(IObserver<IEnumerable<ErrorEntryChangedEvent>> observer) {
        if (!observers.Contains(observer))
            observers.Add(observer);

        return new Unsubscriber<IEnumerable<ErrorEntryChangedEvent>>(observers, observer);
    }

    #endregion

    #region Notify Observers for Observer Pattern

    /// <summary>
    /// Reports a single entry by passing it through ToEnumerable to the sequence overload, so both
    /// overloads share one code path.
    /// </summary>
    internal void InformObservers(ChangedEventType changedEvent, ErrorEntryDto errorEntry) {
        InformObservers(changedEvent, errorEntry.ToEnumerable());
    }

    internal void InformObservers(ChangedEventType changedEvent, IEnumerable<ErrorEntryDto> errorEntries) {
        // Only additions are logged, one line per entry; Deleted batches are reported to observers
        // without logging.
        if (changedEvent == ChangedEventType.Added)
            foreach (var errorEntry in errorEntries)
                logger.Info(
                    $"added error entry (category: {errorEntry.Category}, type: {errorEntry.Type}, timestamp: {errorEntry.Timestamp})");

        // Null entries are dropped, and the list is built once, so every observer receives the
        // same materialized batch instead of re-running the query.
        var errorEntryChangedEvents = errorEntries.Where(x => x != null)
            .Select(x => new ErrorEntryChangedEvent(changedEvent, x))
            .ToList();

        // Each observer gets its own background task labelled for the scheduler. The tasks are not
        // awaited, so this method returns without waiting for any observer's OnNext.
        foreach (var observer in observers)
            DefaultTaskScheduler.StartNew(() => { observer.OnNext(errorEntryChangedEvents); },
                "observer pattern for error history entries");
    }

    #endregion

}
