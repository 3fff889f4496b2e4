/*
 * Records and reads change-history entries for absences that belong to a staff group. Reads go
 * straight to the lazily resolved data accessor. Writes first use the base class's change check,
 * which draws on the comparer supplied by the override below, and skip storing when nothing
 * changed. Otherwise the base class builds an entry from the current change context, and this
 * class fills in the change type and both absence values before persisting it. The comparer reuses
 * the base absence comparison and also requires the staff group ids to match.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCore.ChangeHistory;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor.ChangeHistory;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    public class ChangeHistoryForGroupAbsencesCore : ChangeHistoryCore<GroupAbsenceDto,
            IChangeHistoryForGroupAbsencesDataAccessor>, IChangeHistoryForGroupAbsencesCore
    {
        /// <summary>
        /// The same lazy accessor is also handed to the base class; it is kept here for typed
        /// access to the group-absence methods and is resolved on first use through the property
        /// below.
        /// </summary>
        private readonly Lazy<IChangeHistoryForGroupAbsencesDataAccessor>
            lazyChangeHistoryForGroupAbsenceDataAccessor;

        private IChangeHistoryForGroupAbsencesDataAccessor ChangeHistoryForGroupAbsenceDataAccessor
            => this.lazyChangeHistoryForGroupAbsenceDataAccessor.Value;

        public ChangeHistoryForGroupAbsencesCore(
                Lazy<ICurrentContextForChangeHistory> lazyCurrentContextForChangeHistory,
                Lazy<IChangeHistoryForGroupAbsencesDataAccessor>
                        lazyChangeHistoryForGroupAbsenceDataAccessor)
                : base(lazyCurrentContextForChangeHistory,
                        lazyChangeHistoryForGroupAbsenceDataAccessor)
        {
            this.lazyChangeHistoryForGroupAbsenceDataAccessor =
                    lazyChangeHistoryForGroupAbsenceDataAccessor;
        }

        /// <summary>
        /// All arguments, including the null interval and zero creator defaults, are forwarded
        /// unchanged to the accessor, which decides what they filter.
        /// </summary>
        public Task<IEnumerable<ChangeHistoryEntryForGroupAbsenceDto>>
                GetChangeEntriesForGroupAbsencesAsync(ITimeFrame? interval = null,
                        long entryCreator = 0,
                        CancellationToken cancellationToken = default)
        {
            return ChangeHistoryForGroupAbsenceDataAccessor
                    .GetChangeEntriesForGroupAbsencesAsync(interval, entryCreator,
                            cancellationToken);
        }

        public async Task<ChangeHistoryEntryForGroupAbsenceDto?>
                CreateChangeHistoryEntryForGroupAbsencesAsync(GroupAbsenceChangeType changeType,
                        GroupAbsenceDto? oldValue, GroupAbsenceDto? newValue,
                        CancellationToken cancellationToken = default)
        {
            // One side may be null, but not both.
            if (oldValue is null && newValue is null)
            {
                throw new ArgumentNullException(
                        "at least the old or the new value must be set");
            }

            // An unchanged value produces no entry and no accessor call, so callers must handle a
            // null result.
            if (this.HasValueChanged(oldValue, newValue) == false)
            {
                return null;
            }

            // Only the change type and the two values are set here; all other entry fields come
            // from the base class's current change context.
            ChangeHistoryEntryForGroupAbsenceDto changeHistoryEntry =
                    GenerateChangeHistoryEntryDtoFromCurrentChangeContext<ChangeHistoryEntryForGroupAbsenceDto>();
            changeHistoryEntry.ChangeType = changeType;
            changeHistoryEntry.OldGroupAbsence = oldValue;
            changeHistoryEntry.NewGroupAbsence = newValue;

            return await ChangeHistoryForGroupAbsenceDataAccessor
                    .CreateChangeHistoryEntryForGroupAbsencesAsync(changeHistoryEntry,
                            cancellationToken);
        }

        /// <summary>
        /// The base class gets its comparer through this override, so a change of staff group alone
        /// also counts as a change.
        /// </summary>
        protected override IEqualityComparer<GroupAbsenceDto> GetEqualityComparer()
        {
            return new AbsenceOfStaffDtoComparerForChangeHistory();
        }
    }

    public class AbsenceOfStaffDtoComparerForChangeHistory : AbsenceDtoComparerForChangeHistory,
            IEqualityComparer<GroupAbsenceDto>
    {
        public AbsenceOfStaffDtoComparerForChangeHistory() : base()
        {
        }

        /// <summary>
        /// The base absence comparison must pass before the staff groups are looked at.
        /// </summary>
        public bool Equals(GroupAbsenceDto? first, GroupAbsenceDto? second)
        {
            if (base.Equals(first, second) == false)
            {
                return false;
            }

            // A missing group only equals another missing group: a null group against a group with
            // id 5 is unequal, and two null groups are equal.
            if (first?.StaffGroup is null || second?.StaffGroup is null)
            {
                return first?.StaffGroup is null && second?.StaffGroup is null;
            }

            // Groups are matched by id alone, so other group fields are ignored.
            return (first!.StaffGroup!.Id == second!.StaffGroup!.Id);
        }

        public int GetHashCode(GroupAbsenceDto groupAbsence)
        {
            // A null group hashes as a group with id 0. That matches a real group with id 0, which
            // Equals treats as unequal, but colliding hashes are allowed for unequal values.
            return base.GetHashCode(groupAbsence) +
                    (groupAbsence.StaffGroup ?? new StaffGroupDto(0))!.Id.GetHashCode() * 11;
        }
    }
}
