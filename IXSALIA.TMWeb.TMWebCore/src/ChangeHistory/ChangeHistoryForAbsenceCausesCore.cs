/*
 * Records and reads the change history of absence causes on top of the generic base. Creating an
 * entry validates that at least one side is set and skips values the comparer sees as equal. It
 * builds the entry from the current change context through the base helper, adds the change type
 * and both values, then persists it through the accessor. Reads pass straight through, and setting
 * a reason is refused by an override that throws.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
	/// <inheritdoc cref = "IChangeHistoryForAbsenceCausesCore" />
	public class ChangeHistoryForAbsenceCausesCore : ChangeHistoryCore<AbsenceCauseDto, IChangeHistoryForAbsenceCausesDataAccessor>, IChangeHistoryForAbsenceCausesCore
	{
		/// <summary>
		/// Holds the same Lazy instance that is handed to the base constructor, so both refer to
		/// one accessor object. This field exposes the absence-specific methods the base type
		/// parameter alone would also allow.
		/// </summary>
		readonly Lazy<IChangeHistoryForAbsenceCausesDataAccessor> lazyChangeHistoryForAbsenceCausesDataAccessor;

		IChangeHistoryForAbsenceCausesDataAccessor ChangeHistoryForAbsenceCausesDataAccessor
		{
			get
			{
				return lazyChangeHistoryForAbsenceCausesDataAccessor.Value;
			}
		}



		public ChangeHistoryForAbsenceCausesCore(Lazy<ICurrentContextForChangeHistory> lazyCurrentContextForChangeHistory, Lazy<IChangeHistoryForAbsenceCausesDataAccessor> lazyChangeHistoryForAbsenceCausesDataAccessor) : base(lazyCurrentContextForChangeHistory, lazyChangeHistoryForAbsenceCausesDataAccessor)
		{
			this.lazyChangeHistoryForAbsenceCausesDataAccessor = lazyChangeHistoryForAbsenceCausesDataAccessor;
		}

		/// <inheritdoc cref = "GetChangeEntriesForAbsenceCausesAsync(ITimeFrame, long, CancellationToken)" />
		public Task<IEnumerable<ChangeHistoryEntryForAbsenceCauseDto>> GetChangeEntriesForAbsenceCausesAsync(ITimeFrame interval = null, long entryCreator = 0L, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The null interval and zero creator defaults are passed on unchanged. How they filter
			// is left to the accessor.
			return ChangeHistoryForAbsenceCausesDataAccessor.GetChangeEntriesForAbsenceCausesAsync(interval, entryCreator, cancellationToken);
		}

		/// <inheritdoc cref = "CreateChangeHistoryEntryForAbsenceCauseAsync(AbsenceCauseChangeType, AbsenceCauseDto, AbsenceCauseDto, CancellationToken)" />
		public async Task<ChangeHistoryEntryForAbsenceCauseDto> CreateChangeHistoryEntryForAbsenceCauseAsync(AbsenceCauseChangeType changeType, AbsenceCauseDto oldValue, AbsenceCauseDto newValue, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Both sides null is rejected outright. Exactly one null side is allowed and counts as
			// a change in HasValueChanged.
			if (oldValue == null && newValue == null)
			{
				throw new ArgumentNullException("at least the old or the new value must be set");
			}

			// When the comparer sees old and new as equal, nothing is written and null is
			// returned, so callers must expect a null result.
			if (!HasValueChanged(oldValue, newValue))
			{
				return null;
			}

			// Throws InvalidOperationException if no change context is set. This happens after the
			// equality check, so unchanged values never need a context.
			ChangeHistoryEntryForAbsenceCauseDto changeHistoryEntry = GenerateChangeHistoryEntryDtoFromCurrentChangeContext<ChangeHistoryEntryForAbsenceCauseDto>();
			changeHistoryEntry.ChangeType = changeType;
			changeHistoryEntry.OldAbsenceCause = oldValue;
			changeHistoryEntry.NewAbsenceCause = newValue;

			return await ChangeHistoryForAbsenceCausesDataAccessor.CreateChangeHistoryEntryForAbsenceCauseAsync(changeHistoryEntry, cancellationToken);
		}

		/// <inheritdoc cref = "SetReasonForChangingAsync(long, string, CancellationToken)" />
		public override Task<string> SetReasonForChangingAsync(long changeEntryId, string reasonForChanging, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Replaces the base class forwarding, so reasons for absence-cause entries can never
			// be updated through this service.
			throw new NotSupportedException("setting the reason for change entries for absence causes is not supported");
		}



		protected override IEqualityComparer<AbsenceCauseDto> GetEqualityComparer()
		{
			// Returns a fresh comparer on each call, and HasValueChanged requests one per
			// comparison.
			return new AbsenceCauseDtoComparerForChangeHistory();
		}
	}
}
