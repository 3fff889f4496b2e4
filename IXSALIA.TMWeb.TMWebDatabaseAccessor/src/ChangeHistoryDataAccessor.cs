/*
 * Base for change-history accessors. Subclasses supply GetChangeEntry, which
 * SetReasonForChangingAsync uses to find one entry, validate its new reason and save it.
 * FilterChangeEntriesAsync loads a query given by the subclass, narrows it in memory by creator
 * and time frame, and maps each entry to a DTO through GenerateDtoForChangeEntryEntity, which
 * subclasses may override.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public abstract class ChangeHistoryDataAccessor : BaseDataAccessor, IChangeHistoryDataAccessor
    {
        #region Constructor

        protected ChangeHistoryDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Methods

        #region public methods

        public async Task<string> SetReasonForChangingAsync(long id, string reasonToSet, CancellationToken cancellationToken = default)
        {
            // The Why change below is only saved if this entry is tracked by Entities.
            TMWebEntityModel.ChangeHistory.ChangeEntry changeEntryEntity = GetChangeEntry(id);
            if (changeEntryEntity == null)
            {
                throw new ChangeEntryNotFoundException();
            }

            // A null reason is stored as an empty string, so clearing a reason passes the length
            // check and returns the empty string.
            string fixedReasonToSet = reasonToSet ?? string.Empty;
            CheckIsReasonForChangeEntryValid(fixedReasonToSet);
            changeEntryEntity.Why = fixedReasonToSet;
            await Entities.SaveChangesAsync(cancellationToken);
            return fixedReasonToSet;
        }

        protected async Task<IEnumerable<ChangeHistoryEntryDto>> FilterChangeEntriesAsync(IQueryable<TMWebEntityModel.ChangeHistory.ChangeEntry> changeEntriesQueryable, ITimeFrame interval = null, long entryCreator = 0L, CancellationToken cancellationToken = default)
        {
            // Zero means any creator; a null interval likewise skips the time filter.
            bool doEntryCreatorFiltering = (entryCreator != 0L);

            // The query runs here; both filters below work on the loaded list in memory, not in
            // the database.
            IEnumerable<TMWebEntityModel.ChangeHistory.ChangeEntry> queryResultListWithDatabaseFilteringDone = await changeEntriesQueryable.AsNoTracking().ToListAsync(cancellationToken);
            if (doEntryCreatorFiltering)
            {
                queryResultListWithDatabaseFilteringDone = queryResultListWithDatabaseFilteringDone.Where(changeEntryEntity => changeEntryEntity.WhoId == entryCreator);
            }
            if (interval != null)
            {
                // Both bounds are inclusive: with a frame from 08:00 to 12:00, entries at exactly
                // 08:00 or 12:00 are kept and one at 12:01 is dropped. The comparison uses the
                // DateTime part of When.
                queryResultListWithDatabaseFilteringDone = queryResultListWithDatabaseFilteringDone.Where(changeEntryEntity => interval.StartInterval <= changeEntryEntity.When.DateTime && interval.EndInterval >= changeEntryEntity.When.DateTime);
            }

            // The first ToList materialises the filtered entries before mapping, and the second
            // makes the result a finished list.
            return queryResultListWithDatabaseFilteringDone
                .ToList()
                .Select(changeEntryEntity => GenerateDtoForChangeEntryEntity(changeEntryEntity))
                .ToList();
        }

        /// <summary>
        /// Picks the DTO conversion by the entry's runtime type; overrides can handle further entry
        /// types.
        /// </summary>
        protected virtual ChangeHistoryEntryDto GenerateDtoForChangeEntryEntity(TMWebEntityModel.ChangeHistory.ChangeEntry changeEntry)
        {
            if (changeEntry is TMWebEntityModel.ChangeHistory.Booking.ChangeEntryForTimeBooking convertedChangeEntry)
            {
                return convertedChangeEntry.ToDto();
            }
            if (changeEntry is TMWebEntityModel.ChangeHistory.Absence.AbsenceCause.ChangeEntryForAbsenceCause convertedChangeEntryForAbsenceCause)
            {
                return convertedChangeEntryForAbsenceCause.ToDto();
            }
            if (changeEntry is TMWebEntityModel.ChangeHistory.Absence.AbsenceCause.ChangeEntryForStaffAbsence convertedChangeEntryForStaffAbsence)
            {
                // The old and new value rows share the entry's Id and are told apart by
                // IsOldValue; SingleOrDefault gives null when one side is missing and throws if
                // two rows carry the same flag.
                IEnumerable<TMWebEntityModel.ChangeHistory.Absence.StaffAbsenceForChangeHistory> affectedEntities = Entities.StaffAbsencesForChangeHistory.Where(x => x.Id == changeEntry.Id);
                return convertedChangeEntryForStaffAbsence.ToDto(affectedEntities.SingleOrDefault(x => x.IsOldValue), affectedEntities.SingleOrDefault(x => !x.IsOldValue));
            }
            throw new System.InvalidOperationException();
        }

        private void CheckIsReasonForChangeEntryValid(string reason)
        {
            // Up to 250 characters are accepted; a 251-character reason throws.
            if (reason.Length > 250)
            {
                throw new ChangeEntryReasonIsTooLongException();
            }
        }

        #endregion

        #region protected methods

        protected abstract TMWebEntityModel.ChangeHistory.ChangeEntry GetChangeEntry(long id);

        #endregion

        #endregion
    }
}
