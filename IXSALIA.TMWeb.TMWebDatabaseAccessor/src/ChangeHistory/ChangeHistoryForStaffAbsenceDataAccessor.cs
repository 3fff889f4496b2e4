/*
 * Stores and lists change-history entries for staff absences. Listing passes the extended
 * staff-absence entries, the optional time frame and the creator id to the base class's
 * FilterChangeEntriesAsync, then casts each result to the staff-absence DTO type. Creating an
 * entry takes two saves. The first save stores the change entry, linked to the staff member of the
 * old or new absence. The second stores the old and new absence snapshots that point to that
 * entry, and both snapshots are used to build the returned DTO. GetChangeEntry lets the base class
 * find one entry of this kind by id.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.ChangeHistory
{
    public class ChangeHistoryForStaffAbsenceDataAccessor : ChangeHistoryDataAccessor, IChangeHistoryForStaffAbsenceDataAccessor
    {
        public ChangeHistoryForStaffAbsenceDataAccessor(TMWebEntities entities) : base(entities) { }

        /// <summary>
        /// Both filter arguments are handed to FilterChangeEntriesAsync unchanged.
        /// </summary>
        public async Task<IEnumerable<ChangeHistoryEntryForStaffAbsenceDto>> GetChangeEntriesForStaffAbsencesAsync(
            ITimeFrame interval = null,
            long entryCreator = 0,
            CancellationToken cancellationToken = default)
        {
            return
                (await FilterChangeEntriesAsync(
                    Entities.ExtendedChangeEntriesForStaffAbsence,
                    interval,
                    entryCreator,
                    cancellationToken)).Cast<ChangeHistoryEntryForStaffAbsenceDto>().ToList();
        }

        public async Task<ChangeHistoryEntryForStaffAbsenceDto> CreateChangeHistoryEntryForStaffAbsencesAsync(
            ChangeHistoryEntryForStaffAbsenceDto entryToCreate,
            CancellationToken cancellationToken = default)
        {
            if (entryToCreate == null)
            {
                throw new ArgumentNullException(nameof(entryToCreate));
            }

            // Who must be set because the error path after the first save reads Who.Id.
            if (entryToCreate.Who == null)
            {
                throw new ArgumentNullException("entryToCreate.Who");
            }

            var changeEntryToAdd = ChangeEntry.FromDto<ChangeEntryForStaffAbsence>(entryToCreate);
            changeEntryToAdd.ChangeType = ChangeTypeConverter.ConvertToChangeType(entryToCreate.ChangeType);

            // The staff id comes from the old absence when there is one and from the new absence
            // otherwise, so at least one of the two must be set.
            var staffId = entryToCreate.OldStaffAbsence?.StaffId ?? entryToCreate.NewStaffAbsence.StaffId;
            changeEntryToAdd.Staff =
                await Entities.Staff.FirstOrDefaultAsync(x => x.Id == staffId, cancellationToken);

            if (changeEntryToAdd.Staff == null)
            {
                // Thrown before anything has been added to the context.
                throw new StaffNotFoundException();
            }

            var addedChangeEntry = Entities.ChangeEntriesForStaffAbsence.Add(changeEntryToAdd);

            // If the first save fails, CheckIsUserExistingAsync can throw its own exception in
            // place of the original. If it returns normally, the bare throw rethrows the original
            // exception with its stack trace.
            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                await Entities.CheckIsUserExistingAsync(entryToCreate.Who.Id, cancellationToken);

                throw;
            }

            TMWebEntityModel.ChangeHistory.Absence.StaffAbsenceForChangeHistory oldValue = null;
            TMWebEntityModel.ChangeHistory.Absence.StaffAbsenceForChangeHistory newValue = null;

            // Each snapshot is linked to the saved entry and flagged as old or new. A missing side
            // keeps its value null; for example, an entry with only NewStaffAbsence returns with
            // oldValue null.
            if (entryToCreate.OldStaffAbsence != null)
            {
                oldValue = Entities.StaffAbsencesForChangeHistory.Add(
                    new TMWebEntityModel.ChangeHistory.Absence.StaffAbsenceForChangeHistory(
                        entryToCreate.OldStaffAbsence)
                    {
                        ChangeEntry = addedChangeEntry,
                        IsOldValue = true
                    });
            }

            if (entryToCreate.NewStaffAbsence != null)
            {
                newValue = Entities.StaffAbsencesForChangeHistory.Add(
                    new TMWebEntityModel.ChangeHistory.Absence.StaffAbsenceForChangeHistory(
                        entryToCreate.NewStaffAbsence)
                    {
                        ChangeEntry = addedChangeEntry,
                        IsOldValue = false
                    });
            }

            // Second save, which stores only the snapshots. If it fails, the change entry from the
            // first save remains stored.
            await Entities.SaveChangesAsync(cancellationToken);

            return addedChangeEntry.ToDto(oldValue, newValue);
        }

        protected override ChangeEntry GetChangeEntry(long id)
        {
            // SingleOrDefault returns null when no entry has this id and throws if more than one
            // matches.
            return Entities.ChangeEntriesForStaffAbsence.SingleOrDefault(x => x.Id == id);
        }
    }
}
