/*
 * Records and reads change-history entries for absence causes through the Entity Framework context
 * held by the base accessor. Reading hands the time-frame and creator filter to the inherited
 * FilterChangeEntriesAsync over the extended entries set, then casts each result to the
 * absence-cause DTO. Creating stores the old and new absence causes as their own history rows,
 * links them to a new change entry and saves them together in one SaveChangesAsync call. If that
 * save fails, the added rows are removed, the context is saved again, and a missing user is
 * reported as UserNotFoundException before the original error is rethrown.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebEntityModel.Utils;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.ChangeHistory
{
    public class ChangeHistoryForAbsenceCausesDataAccessor : ChangeHistoryDataAccessor, IChangeHistoryForAbsenceCausesDataAccessor
    {
        public ChangeHistoryForAbsenceCausesDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Returns the absence-cause change entry with this id, or null if none exists;
        /// SingleOrDefault throws if more than one row carries the id.
        /// </summary>
        protected override ChangeEntry GetChangeEntry(long id)
        {
            return Entities.ChangeEntriesForAbsenceCause
                 .SingleOrDefault(x => x.Id == id);
        }

        public async Task<IEnumerable<ChangeHistoryEntryForAbsenceCauseDto>> GetChangeEntriesForAbsenceCausesAsync(
            ITimeFrame interval = null,
             long entryCreator = 0,
             CancellationToken cancellationToken = default)
        {
            // Cast throws InvalidCastException if the filter yields an item that is not an
            // absence-cause DTO; ToList runs the query before returning.
            return (await this.FilterChangeEntriesAsync(
                Entities.ExtendedChangeEntriesForAbsenceCause,
                interval,
                entryCreator,
                cancellationToken))
            .Cast<ChangeHistoryEntryForAbsenceCauseDto>().ToList();
        }

        public async Task<ChangeHistoryEntryForAbsenceCauseDto> CreateChangeHistoryEntryForAbsenceCauseAsync(
             ChangeHistoryEntryForAbsenceCauseDto entryToCreate,
             CancellationToken cancellationToken = default)
        {
            if (entryToCreate == null)
            {
                throw new ArgumentNullException("entryToCreate");
            }
            // Who must be set because the failure path reads Who.Id to check whether the user
            // exists.
            if (entryToCreate.Who == null)
            {
                throw new ArgumentNullException("entryToCreate.Who");
            }

            // Either snapshot may be absent; a null cause in the DTO leaves the matching link on
            // the entry null.
            AbsenceCauseForChangeHistory addedOldAbsenceCause = null;
            AbsenceCauseForChangeHistory addedNewAbsenceCause = null;

            if (entryToCreate.OldAbsenceCause != null)
            {
                addedOldAbsenceCause = Entities.AbsenceCausesForChangeHistory.Add(
                    new AbsenceCauseForChangeHistory(entryToCreate.OldAbsenceCause));
            }
            if (entryToCreate.NewAbsenceCause != null)
            {
                addedNewAbsenceCause = Entities.AbsenceCausesForChangeHistory.Add(
                    new AbsenceCauseForChangeHistory(entryToCreate.NewAbsenceCause));
            }

            var changeEntryForTimeBookingsToAdd = ChangeEntry.FromDto<ChangeEntryForAbsenceCause>(entryToCreate);
            var addedChangeEntryForTimeBookings = Entities.ChangeEntriesForAbsenceCause
                .Add(changeEntryForTimeBookingsToAdd);
            // The DTO change type is converted to the entity's own change type before saving.
            addedChangeEntryForTimeBookings.ChangeType = ChangeTypeConverter.ConvertToChangeType(entryToCreate.ChangeType);
            addedChangeEntryForTimeBookings.OldAbsenceCause = addedOldAbsenceCause;
            addedChangeEntryForTimeBookings.NewAbsenceCause = addedNewAbsenceCause;

            // Snapshots and entry are inserted by a single save, so a failure here leaves nothing
            // written by this call.
            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                // Rollback
                if (addedOldAbsenceCause != null)
                {
                    Entities.AbsenceCausesForChangeHistory.Remove(addedOldAbsenceCause);
                }
                if (addedNewAbsenceCause != null)
                {
                    Entities.AbsenceCausesForChangeHistory.Remove(addedNewAbsenceCause);
                }
                // An entity removed while still in the Added state is detached, so the following
                // save no longer tries to insert these rows.
                Entities.ChangeEntriesForAbsenceCause.Remove(addedChangeEntryForTimeBookings);
                await Entities.SaveChangesAsync(cancellationToken);
                // The user check is given CancellationToken.None, so it still runs after the
                // caller's token has been cancelled.
                if (!await Entities.IsUserExistingAsync(entryToCreate.Who.Id, CancellationToken.None))
                {
                    throw new UserNotFoundException(entryToCreate.Who.Id);
                }
                // A bare throw rethrows the original save exception with its stack trace when the
                // user does exist.
                throw;
            }

            return addedChangeEntryForTimeBookings.ToDto();
        }
    }
}
