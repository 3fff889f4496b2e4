using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Threading;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.GeneralSync;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.GeneralSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebException;


namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.ErrorHistory
{

    /// <summary>
    /// Database accessor for error history
    /// </summary>
    public class ErrorHistoryDataAccessor : BaseDataAccessor, IErrorHistoryDataAccessor
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entities">Entity framework database class</param>
        public ErrorHistoryDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// Get the error entries model
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The error model containing the error entries</returns>
        public async Task<IEnumerable<ErrorEntryDto>> GetErrorEntriesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The rows are read without tracking and fully materialised before the DTO mapping
            // runs in memory. The result is a list, empty when there are no entries.
            List<ErrorEntry> errorEntryEntities = await Entities.ErrorEntries.AsNoTracking().ToListAsync(cancellationToken);
            return errorEntryEntities.Select(entity => entity.ToErrorEntryDto()).ToList();
        }

        /// <summary>
        /// Get a setup object related the error model (Is needed in the frontend to initialize filters and default settings)
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested setup object related to the error model</returns>
        public async Task<ErrorHistoryStateDto> GetErrorHistoryStateAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Grouping by category and materialising the groups brings every entry into memory.
            // Only the category keys and the distinct types within each group are used after that.
            var errorEntriesGroupedByCategory = await Entities.ErrorEntries.AsNoTracking().GroupBy(errorEntry => errorEntry.Category).ToListAsync(cancellationToken);

            // Each category maps to the distinct types that have at least one entry in it.
            // Example: category A holding entries of types X, X and Y gives A mapped to [X, Y].
            // Categories without entries never appear as keys.
            var categoriesAndTypesWithEntries =
                errorEntriesGroupedByCategory.ToDictionary(
                    groupedErrorEntries => groupedErrorEntries.Key,
                    groupedErrorEntries => groupedErrorEntries.Select(errorEntry => errorEntry.Type).Distinct().ToList() as IEnumerable<ErrorTypeOfErrorHistoryType>
                    );

            // With no entries at all the dictionary is empty, so AreAnyEntriesExisting is false
            // and AmountOfCategoriesWithEntries is 0.
            return new ErrorHistoryStateDto()
            {
                AreAnyEntriesExisting = categoriesAndTypesWithEntries.Any(),
                AmountOfCategoriesWithEntries = categoriesAndTypesWithEntries.Count,
                CategoriesAndTypesWithEntries = categoriesAndTypesWithEntries
            };
        }

        #endregion

        #region Entry Related Methods

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto> CreateCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null entry is rejected here, before any entity is created or added to the context.
            CheckUtils.EnsureNotNull(errorEntry);

            // Both CannotCloseTimeAccounts variants are stored as
            // CannotCloseTimeAccountsErrorEntry. Only the DTO conversion used on return differs
            // between them.
            CannotCloseTimeAccountsErrorEntry errorEntryEntity = new CannotCloseTimeAccountsErrorEntry(errorEntry);

            Entities.CannotCloseTimeAccountsErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            // The DTO is built after SaveChangesAsync, so anything the save writes back into the
            // entity is part of the result. The create methods that follow use the same order for
            // the same reason.
            return errorEntryEntity.ToCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto> GetCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            CannotCloseTimeAccountsErrorEntry errorEntryEntity = await GetCannotCloseTimeAccountsErrorEntryEntityAsync(errorEntryId, cancellationToken);

            return errorEntryEntity.ToCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto> CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            CannotCloseTimeAccountsErrorEntry errorEntryEntity = new CannotCloseTimeAccountsErrorEntry(errorEntry);

            Entities.CannotCloseTimeAccountsErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToCannotCloseTimeAccountsDueToInternalErrorErrorEntryDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto> GetCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The lookup goes only by id, so an entry of either CannotCloseTimeAccounts variant
            // can be returned through this conversion.
            CannotCloseTimeAccountsErrorEntry errorEntryEntity = await GetCannotCloseTimeAccountsErrorEntryEntityAsync(errorEntryId, cancellationToken);

            return errorEntryEntity.ToCannotCloseTimeAccountsDueToInternalErrorErrorEntryDto();
        }

        /// <summary>
        /// Staff is included so the DTO conversions of this entry type can read it from the entity
        /// returned by the query.
        /// </summary>
        private IQueryable<CannotCloseTimeAccountsErrorEntry> GetCannotCloseTimeAccountsErrorEntryQueryable()
        {
            return Entities.CannotCloseTimeAccountsErrorEntries.Include(entity => entity.Staff);
        }

        /// <summary>
        /// Shared by both CannotCloseTimeAccounts getters, because faulty-configuration entries and
        /// internal-error entries are stored as the same entity type in the same set.
        /// </summary>
        private async Task<CannotCloseTimeAccountsErrorEntry> GetCannotCloseTimeAccountsErrorEntryEntityAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            CannotCloseTimeAccountsErrorEntry errorEntry = await GetCannotCloseTimeAccountsErrorEntryQueryable().FirstOrDefaultAsync(e => e.Id == errorEntryId, cancellationToken);

            // A missing id always ends in ErrorHistoryEntryNotFoundException, never in a null
            // return. Every getter in this class follows that rule.
            if (errorEntry == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntry;
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<TimeBookingsCouldNotBeImportedErrorEntryDto> CreateTimeBookingsCouldNotBeImportedErrorEntryAsync(TimeBookingsCouldNotBeImportedErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            TimeBookingsCouldNotBeImportedErrorEntry errorEntryEntity = new TimeBookingsCouldNotBeImportedErrorEntry(errorEntry);

            Entities.TimeBookingsCouldNotBeImportedErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<TimeBookingsCouldNotBeImportedErrorEntryDto> GetTimeBookingsCouldNotBeImportedErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // This lookup is tracked, so the entity stays attached to the context after it has
            // been converted to a DTO.
            TimeBookingsCouldNotBeImportedErrorEntry errorEntryEntity = await Entities.TimeBookingsCouldNotBeImportedErrorEntries
                .FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto> CreateFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(FullOutgoingSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            FullOutgoingSyncWasNotSuccessfulErrorEntry errorEntryEntity = new FullOutgoingSyncWasNotSuccessfulErrorEntry(errorEntry);

            Entities.FullOutgoingSyncWasNotSuccessfulErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<FullOutgoingSyncWasNotSuccessfulErrorEntryDto> GetFullOutgoingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            FullOutgoingSyncWasNotSuccessfulErrorEntry errorEntryEntity = await Entities.FullOutgoingSyncWasNotSuccessfulErrorEntries.FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry errorEntryEntity = new OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry(errorEntry);

            Entities.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto> GetOutgoingTimeBookingSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry errorEntryEntity = await Entities.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntries.FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            OutgoingLeaveSyncWasNotSuccessfulErrorEntry errorEntryEntity = new OutgoingLeaveSyncWasNotSuccessfulErrorEntry(errorEntry);

            Entities.OutgoingLeaveSyncWasNotSuccessfulErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto> GetOutgoingLeaveSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Read without tracking. The entity is only converted to a DTO and is never changed or
            // removed here.
            OutgoingLeaveSyncWasNotSuccessfulErrorEntry errorEntryEntity = await Entities.OutgoingLeaveSyncWasNotSuccessfulErrorEntries.AsNoTracking().FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry errorEntryEntity = new OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry(errorEntry);

            Entities.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto> GetOutgoingTimeAccountSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry errorEntryEntity = await Entities.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntries.AsNoTracking().FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> CreateOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(OutgoingStaffSyncWasNotSuccessfulErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(errorEntry);

            OutgoingStaffSyncWasNotSuccessfulErrorEntry errorEntryEntity = new OutgoingStaffSyncWasNotSuccessfulErrorEntry(errorEntry);

            Entities.OutgoingStaffSyncWasNotSuccessfulErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<OutgoingStaffSyncWasNotSuccessfulErrorEntryDto> GetOutgoingStaffSyncWasNotSuccessfulErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            OutgoingStaffSyncWasNotSuccessfulErrorEntry errorEntryEntity = await Entities.OutgoingStaffSyncWasNotSuccessfulErrorEntries.AsNoTracking().FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Store an error entry
        /// </summary>
        /// <param name="errorEntry">Parameters needed to create the entry entity</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The stored error entry</returns>
        public async Task<SyncServiceWasNotConnectedErrorEntryDto> CreateSyncServiceWasNotConnectedErrorEntryAsync(SyncServiceWasNotConnectedErrorEntryDto errorEntry, CancellationToken cancellationToken = default(CancellationToken))
        {
            SyncServiceWasNotConnectedErrorEntry errorEntryEntity = new SyncServiceWasNotConnectedErrorEntry(errorEntry);

            Entities.SyncServiceWasNotConnectedErrorEntries.Add(errorEntryEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return errorEntryEntity.ToDto();
        }

        /// <summary>
        /// Get an error entry
        /// </summary>
        /// <param name="errorEntryId">Id of the entry to be retrieved</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The requested error entry</returns>
        public async Task<SyncServiceWasNotConnectedErrorEntryDto> GetSyncServiceWasNotConnectedErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            SyncServiceWasNotConnectedErrorEntry errorEntryEntity = await Entities.SyncServiceWasNotConnectedErrorEntries.AsNoTracking().FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity.ToDto();
        }

        #endregion

        #region Delete Methods

        /// <summary>
        /// Delete all error entries
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The model containing the deleted error entries</returns>
        public async Task<IEnumerable<ErrorEntryDto>> DeleteAllErrorEntriesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The snapshot is read first, with no tracking, so the returned DTOs exist
            // independently of the entities removed below.
            IEnumerable<ErrorEntryDto> deletedErrorEntries = await GetErrorEntriesAsync(cancellationToken);

            LoadDependingEntitiesOfErrorEntities();
            // Passing the set itself makes RemoveRange enumerate it, which loads every entry into
            // the context as tracked before marking it for deletion. On an empty table nothing is
            // removed and the save writes nothing.
            Entities.ErrorEntries.RemoveRange(Entities.ErrorEntries);
            await Entities.SaveChangesAsync(cancellationToken);

            return deletedErrorEntries;
        }

        /// <summary>
        /// Delete a single error entry
        /// </summary>
        /// <param name="errorEntryId">The id of the error entry that is to be deleted</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The error entry model that has just been deleted</returns>
        public async Task<ErrorEntryDto> DeleteSingleErrorEntryAsync(long errorEntryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            LoadDependingEntitiesOfErrorEntities();
            // False is passed for asNoTracking because Remove needs an entity that this context
            // tracks. A missing id throws ErrorHistoryEntryNotFoundException before anything is
            // removed.
            ErrorEntry entry = await GetErrorEntryEntityAsync(errorEntryId, false, cancellationToken);
            // The DTO is taken before Remove and SaveChangesAsync so the caller gets the entry's
            // data as it was before deletion.
            ErrorEntryDto deletedErrorEntry = entry.ToErrorEntryDto();
            Entities.ErrorEntries.Remove(entry);
            await Entities.SaveChangesAsync(cancellationToken);

            return deletedErrorEntry;
        }

        /// <summary>
        /// Delete all errors of a certain category
        /// </summary>
        /// <param name="categoryType">Category to delete errors of</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The model containing the error entries that have been deleted</returns>
        public async Task<IEnumerable<ErrorEntryDto>> DeleteErrorEntriesOfCategoryAsync(ErrorCategoryOfErrorHistoryType categoryType, CancellationToken cancellationToken = default(CancellationToken))
        {
            LoadDependingEntitiesOfErrorEntities();

            // Tracked query, because these entities are handed to RemoveRange. A category without
            // entries yields an empty list, an empty result and a save with nothing to write.
            List<ErrorEntry> errorListOfGivenCategory = await Entities.ErrorEntries.Where(errorEntry => errorEntry.Category == categoryType).ToListAsync(cancellationToken);
            IEnumerable<ErrorEntryDto> deletedErrorEntries = errorListOfGivenCategory.Select(entity => entity.ToErrorEntryDto()).ToList();
            Entities.ErrorEntries.RemoveRange(errorListOfGivenCategory);
            await Entities.SaveChangesAsync(cancellationToken);

            return deletedErrorEntries;
        }

        /// <summary>
        /// Delete error entries that exceed a certain maximum amount of errors of same type
        /// </summary>
        /// <param name="errorType">Errors of that type that exceed the maximum are deleted</param>
        /// <param name="maximumAmountOfEntries">Maximal amount of entries that is wanted for the given error type</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The model containing the deleted error entries</returns>
        public async Task<IEnumerable<ErrorEntryDto>> EnsureMaximalAmountOfErrorEntriesOfTypeAsync(
            ErrorTypeOfErrorHistoryType errorType, int maximumAmountOfEntries, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Sorted newest first, so after Skip the entries left over are the oldest ones.
            // Entries with equal timestamps have no defined order among themselves, so which of
            // them survive at the boundary can vary. This query is tracked because the entities it
            // returns are passed to RemoveRange.
            List<ErrorEntry> errorListOfGivenType = await Entities.ErrorEntries
                .Where(errorEntry => errorEntry.Type == errorType).OrderByDescending(x => x.Timestamp) // The newest ones are at the beginning.
                .ToListAsync(cancellationToken);

            IEnumerable<ErrorEntryDto> deletedErrorEntries;

            // Example: 12 entries of the type with a maximum of 10 gives Skip(10), which deletes
            // the 2 oldest and keeps the 10 newest. A maximum of 0 deletes every entry of the
            // type. A negative maximum also deletes every entry, since the count is always greater
            // and Skip with a negative count yields the whole list.
            if (errorListOfGivenType.Count() > maximumAmountOfEntries)
            {
                LoadDependingEntitiesOfErrorEntities();

                // Remove the most elements from the list that are allowed to stay in the db. The rest of the elements are the oldest ones.
                List<ErrorEntry> entriesThatExceedTheMaximum = errorListOfGivenType.Skip(maximumAmountOfEntries).ToList();
                // The DTOs are built before RemoveRange and SaveChangesAsync, so the returned data
                // describes the entries as they were before deletion.
                deletedErrorEntries = entriesThatExceedTheMaximum.Select(errorEntryEntity => errorEntryEntity.ToErrorEntryDto()).ToList();
                Entities.ErrorEntries.RemoveRange(entriesThatExceedTheMaximum);
                await Entities.SaveChangesAsync(cancellationToken);
            }
            else
            {
                // When the count is at or below the maximum, nothing is loaded or saved and an
                // empty sequence is returned.
                deletedErrorEntries = Enumerable.Empty<ErrorEntryDto>();
            }

            return deletedErrorEntries;
        }

        #endregion

        #region Entity Methods

        /// <summary>
        /// asNoTracking selects a read-only lookup. Callers that go on to remove the entity must
        /// pass false. A missing id throws ErrorHistoryEntryNotFoundException.
        /// </summary>
        private async Task<ErrorEntry> GetErrorEntryEntityAsync(long errorEntryId, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            IQueryable<ErrorEntry> query = Entities.ErrorEntries;

            if (asNoTracking)
            {
                query = query.AsNoTracking();
            }

            ErrorEntry errorEntryEntity = await query.FirstOrDefaultAsync(x => x.Id == errorEntryId, cancellationToken);

            if (errorEntryEntity == null)
            {
                throw new ErrorHistoryEntryNotFoundException();
            }

            return errorEntryEntity;
        }

        /// <summary>
        /// Loads every BasicStaff and BasicTimeBookings row into this context so the delete paths
        /// run with those related entities tracked before entries are removed. Every delete path
        /// except the one for all entries calls this before its Remove or RemoveRange, and the
        /// trimming method calls it only when something will actually be deleted. The cost grows
        /// with the size of both tables, not with the number of entries being deleted.
        /// </summary>
        private void LoadDependingEntitiesOfErrorEntities()
        {
            Entities.BasicStaff.Load();
            Entities.BasicTimeBookings.Load();
        }

        #endregion

    }

}
