/*
 * Declares the asynchronous contract for writing and reading an error history. It offers a general
 * read of all entries and of one overall state, a Create and Get pair for each concrete
 * error-entry DTO type, and deletes by id, by category or of everything. Each specific entry is
 * written through its own Create method and read back through the matching Get method using a long
 * id. The delete and limit methods deal in the general ErrorEntryDto, so code working across types
 * uses that form. Every method takes an optional CancellationToken that defaults to none.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.GeneralSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ErrorHistory
{
    /// <summary>
    /// Unlike the holiday-definition and leave-entitlement accessors, this interface does not
    /// extend IDisposable, so callers cannot dispose an implementation through this type.
    /// </summary>
    public interface IErrorHistoryDataAccessor
    {
        /// <summary>
        /// Returns entries only as the general ErrorEntryDto; the fields of a specific type are
        /// reached by passing the entry's id to that type's Get method.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> GetErrorEntriesAsync(CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Yields one ErrorHistoryStateDto for the whole history rather than a state per entry.
        /// </summary>
        Task<ErrorHistoryStateDto> GetErrorHistoryStateAsync(CancellationToken cancellationToken = default(CancellationToken));

        #region Neuanlage Typen

        #region Typ "Zeitkonten konnten wegen fehlenden Konfigurationseinstellungen nicht abgeschlossen werden"

        /// <summary>
        /// Each Create method takes a filled DTO of one specific type and returns a DTO of that
        /// same type. The caller should use the returned object as the stored result. The German
        /// region label above this pair names the case: time accounts could not be closed because
        /// of missing configuration settings.
        /// </summary>
        Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto>
            CreateCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(
                CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto errorEntry,
                CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Each Get method looks up one entry by its long id and returns it fully typed, so an id
        /// from GetErrorEntriesAsync can be read back through the Get method of its own type.
        /// </summary>
        Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto>
            GetCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(long errorEntryId,
                CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Zeitkonten konnten wegen internem Fehler nicht abgeschlossen werden"

        /// <summary>
        /// This pair covers time accounts that could not be closed because of an internal error,
        /// which is kept apart from the configuration case above.
        /// </summary>
        Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto>
            CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(
                CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto errorEntry,
                CancellationToken cancellationToken = default(CancellationToken));

        Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto>
            GetCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(long errorEntryId,
                CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Zeitbuchungen konnten nicht importiert werden"

        /// <summary>
        /// This pair covers time bookings that could not be imported, the only incoming-sync type
        /// declared here.
        /// </summary>
        Task<TimeBookingsCouldNotBeImportedErrorEntryDto> CreateTimeBookingsCouldNotBeImportedErrorEntryAsync(
            TimeBookingsCouldNotBeImportedErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default(CancellationToken));

        Task<TimeBookingsCouldNotBeImportedErrorEntryDto> GetTimeBookingsCouldNotBeImportedErrorEntryAsync(
            long errorEntryId, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Der vollständige Ausgehende Sync war nicht erfolgreich"

        /// <summary>
        /// This pair records the failure of the full outgoing sync. The four pairs that follow each
        /// cover the outgoing sync of a single kind of data: time bookings, leave entries, time
        /// accounts and staff.
        /// </summary>
        Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto> CreateFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(
            FullOutgoingSyncWasNotSuccessfulErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default(CancellationToken));

        Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto> GetFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(
            long errorEntryId, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Ausgehender Zeitbuchungs-Sync war nicht erfolgreich"

        Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto>
            CreateOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(
                OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto errorEntry,
                CancellationToken cancellationToken = default(CancellationToken));

        Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto>
            GetOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId,
                CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Ausgehender Abwesenheitseintrag-Sync war nicht erfolgreich"

        Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(
            OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default(CancellationToken));

        Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> GetOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(
            long errorEntryId, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Ausgehender Zeitkonto-Sync war nicht erfolgreich"

        Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto>
            CreateOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(
                OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto errorEntry,
                CancellationToken cancellationToken = default(CancellationToken));

        Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto>
            GetOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId,
                CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Ausgehender Mitarbeiter-Sync war nicht erfolgreich"

        Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(
            OutgoingStaffSyncWasNotSuccessfulErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default(CancellationToken));

        Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> GetOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(
            long errorEntryId, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Typ "Der Synchronisationsdienst ist nicht korrekt verbunden"

        /// <summary>
        /// This pair covers the sync service not being correctly connected, the only general-sync
        /// type declared here.
        /// </summary>
        Task<SyncServiceWasNotConnectedErrorEntryDto> CreateSyncServiceWasNotConnectedErrorEntryAsync(
            SyncServiceWasNotConnectedErrorEntryDto errorEntry,
            CancellationToken cancellationToken = default(CancellationToken));

        Task<SyncServiceWasNotConnectedErrorEntryDto> GetSyncServiceWasNotConnectedErrorEntryAsync(
            long errorEntryId, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #endregion

        /// <summary>
        /// Returns a collection of ErrorEntryDto rather than nothing, so the caller gets entries
        /// back from the delete.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> DeleteAllErrorEntriesAsync(CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Takes the same long id that the type-specific Get methods use and returns one general
        /// ErrorEntryDto.
        /// </summary>
        Task<ErrorEntryDto> DeleteSingleErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Narrows deletion by ErrorCategoryOfErrorHistoryType, which is a different key from the
        /// ErrorTypeOfErrorHistoryType used by the limit method below.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> DeleteErrorEntriesOfCategoryAsync(ErrorCategoryOfErrorHistoryType categoryType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The limit is passed as maximumAmountOfEntries for a single ErrorTypeOfErrorHistoryType,
        /// not for a category. The result is a collection of ErrorEntryDto.
        /// </summary>
        Task<IEnumerable<ErrorEntryDto>> EnsureMaximalAmountOfErrorEntriesOfTypeAsync(ErrorTypeOfErrorHistoryType errorType,
            int maximumAmountOfEntries, CancellationToken cancellationToken = default(CancellationToken));
    }
}
