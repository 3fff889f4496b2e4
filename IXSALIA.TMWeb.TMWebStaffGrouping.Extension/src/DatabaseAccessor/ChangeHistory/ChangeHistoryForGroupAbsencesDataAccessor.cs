/*
 * Stores and reads change history entries for group absences on top of the shared change history
 * accessor. Creating an entry saves the change entry first, then adds old and new absence
 * snapshots linked to it with an old-or-new flag, and returns a DTO built from both. Reading goes
 * through the base class, which calls the overrides here to fetch an entry by id and to turn it
 * into a DTO with its staff group, type name, snapshots and absence causes.
 */
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor.ChangeHistory
{
    public class ChangeHistoryForGroupAbsencesDataAccessor : ChangeHistoryDataAccessor, IChangeHistoryForGroupAbsencesDataAccessor
    {
        public ChangeHistoryForGroupAbsencesDataAccessor(TMWebEntities entities) : base(entities)
        {
        }
        /// <summary>
        /// Both filters are optional; each DTO from the base filter is cast to the group absence
        /// type, and Cast throws on any element of another type.
        /// </summary>
        public async Task<IEnumerable<ChangeHistoryEntryForGroupAbsenceDto>> GetChangeEntriesForGroupAbsencesAsync(ITimeFrame interval = null, long entryCreator = default, CancellationToken cancellationToken = default)
        {
            return (await FilterChangeEntriesAsync(Entities.ExtendedChangeEntriesForGroupAbsence, interval, entryCreator, cancellationToken).ConfigureAwait(false))
                .Cast<ChangeHistoryEntryForGroupAbsenceDto>().ToList();
        }
        public async Task<ChangeHistoryEntryForGroupAbsenceDto> CreateChangeHistoryEntryForGroupAbsencesAsync(ChangeHistoryEntryForGroupAbsenceDto entryToCreate, CancellationToken cancellationToken = default)
        {
            if (entryToCreate == null)
            {
                throw new ArgumentNullException(nameof(entryToCreate));
            }
            // The creator is required because its id is checked when saving fails.
            if (entryToCreate.Who == null)
            {
                throw new ArgumentNullException("entryToCreate.Who");
            }

            // The staff group is taken from the old absence and falls back to the new one, so an
            // entry with only one side set still gets its group.
            long staffGroupId = entryToCreate.OldGroupAbsence != null ?
                entryToCreate.OldGroupAbsence.StaffGroupId : entryToCreate.NewGroupAbsence.StaffGroupId;

            var entryToCreateEntity = ChangeEntry.FromDto<ChangeEntryForGroupAbsence>(entryToCreate);
            var addedChangeEntry = Entities.ChangeEntriesForGroupAbsence.Add(entryToCreateEntity);
            addedChangeEntry.ChangeType = entryToCreate.ChangeType.ConvertToChangeType();
            addedChangeEntry.StaffGroupId = staffGroupId;

            // If saving fails, the creator and staff group checks get the chance to throw a
            // specific not-found exception; when both exist, the original exception is rethrown
            // with its stack intact.
            try
            {
                await Entities.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                await Entities.CheckIsUserExistingAsync(entryToCreate.Who.Id, cancellationToken).ConfigureAwait(false);
                await Entities.CheckIsStaffGroupExistingAsync(staffGroupId, cancellationToken).ConfigureAwait(false);
                throw;
            }

            GroupAbsenceForChangeHistory entityDtoOld = null;
            GroupAbsenceForChangeHistory entityDtoNew = null;
            // Each non-null side becomes its own snapshot row, and IsOldValue tells them apart on
            // reading.
            if (entryToCreate.OldGroupAbsence != null)
            {
                entityDtoOld = Entities.GroupAbsencesForChangeHistory.Add(
                    new GroupAbsenceForChangeHistory(entryToCreate.OldGroupAbsence) { ChangeEntry = addedChangeEntry, IsOldValue = true });
            }
            if (entryToCreate.NewGroupAbsence != null)
            {
                entityDtoNew = Entities.GroupAbsencesForChangeHistory.Add(
                    new GroupAbsenceForChangeHistory(entryToCreate.NewGroupAbsence) { ChangeEntry = addedChangeEntry, IsOldValue = false });
            }

            // This second save writes the snapshot rows, after the change entry was already stored
            // by the first.
            Entities.SaveChanges();

            // The result combines the saved entry's base fields with its change type, snapshots
            // and staff group via ImportEntity.
            var result = addedChangeEntry.ToDto<ChangeHistoryEntryForGroupAbsenceDto>();
            result.ImportEntity(addedChangeEntry, entityDtoOld, entityDtoNew);

            return result;
        }
        /// <summary>
        /// Returns null when no group absence change entry has this id.
        /// </summary>
        protected override ChangeEntry GetChangeEntry(long id)
        {
            return Entities.ChangeEntriesForGroupAbsence.SingleOrDefault(x => x.Id == id);
        }

        protected override ChangeHistoryEntryDto GenerateDtoForChangeEntryEntity(ChangeEntry changeEntry)
        {
            // Only group absence change entries are handled; any other kind throws.
            if (changeEntry is ChangeEntryForGroupAbsence changeEntryForGroupAbsence)
            {
                // A missing staff group yields a null group and a null type name rather than an
                // error.
                var staffGroup = GetMinimumStaffGroup(changeEntryForGroupAbsence.StaffGroupId, out string staffGroupTypeName);

                var entityForGroupAbsenceForChangeHistory = Entities.GroupAbsencesForChangeHistory
                    .Where(x => x.Id == changeEntry.Id);

                // Each AsEnumerable call runs the query and picks the row in memory; more than one
                // old or more than one new row makes SingleOrDefault throw, and a missing side
                // stays null.
                var dto = ChangeHistoryEntryForGroupAbsenceDto.Parse(changeEntryForGroupAbsence,
                    staffGroup,
                    staffGroupTypeName,
                    entityForGroupAbsenceForChangeHistory.AsEnumerable().SingleOrDefault(x => x.IsOldValue),
                    entityForGroupAbsenceForChangeHistory.AsEnumerable().SingleOrDefault(x => !x.IsOldValue));

                // The copies keep only the id of their absence cause; the cause is read by it.
                foreach (var groupAbsence in new[] { dto.OldGroupAbsence, dto.NewGroupAbsence }.Where(x => x != null))
                {
                    // A cause id with no matching row leaves AbsenceCause null.
                    groupAbsence.AbsenceCause = Entities.AbsenceCause.SingleOrDefault(x => x.Id == groupAbsence.AbsenceCauseId)?.ToMinimumAbsenceCauseDto();
                }
                return dto;
            }
            throw new InvalidOperationException();
        }
        /// <summary>
        /// Reads the group and then its type in separate queries and keeps only the group's name
        /// and number.
        /// </summary>
        private MinimumStaffGroupDto GetMinimumStaffGroup(long staffGroupId, out string staffGroupTypeName)
        {
            var staffGroup = Entities.StaffGroup.SingleOrDefault(x => x.Id == staffGroupId);
            var staffGroupType = staffGroup == null ? null : Entities.StaffGroupType.SingleOrDefault(x => x.Id == staffGroup.StaffGroupTypeId);
            staffGroupTypeName = staffGroupType?.Name;
            return staffGroup == null ? null : new MinimumStaffGroupDto()
            {
                Name = staffGroup.Name,
                Number = staffGroup.Number,
            };
        }
    }
}
