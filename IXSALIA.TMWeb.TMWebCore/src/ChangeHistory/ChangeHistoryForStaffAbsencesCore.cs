/*
 * Records and reads change history for staff absences, in the same shape as the booking variant. A
 * create call needs an old or a new absence and yields null when HasValueChanged reports no
 * change. Otherwise it fills an entry from the current change context with the change type and
 * both absences, and the data accessor stores it. Equality takes in the staff member through
 * AbsenceOfStaffDtoComparerForChangeHistory. Reads forward the interval and creator filter
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
	public class ChangeHistoryForStaffAbsencesCore : ChangeHistoryCore<StaffAbsenceDto,
		                                                 IChangeHistoryForStaffAbsenceDataAccessor>,
	                                                 IChangeHistoryForStaffAbsencesCore
	{
		/// <summary>
		/// The base constructor receives this same Lazy instance, so both share one accessor,
		/// resolved on first access.
		/// </summary>
		private readonly Lazy<IChangeHistoryForStaffAbsenceDataAccessor>
			lazyChangeHistoryForStaffAbsenceDataAccessor;

		private IChangeHistoryForStaffAbsenceDataAccessor ChangeHistoryForStaffAbsenceDataAccessor =>
			lazyChangeHistoryForStaffAbsenceDataAccessor.Value;

		public ChangeHistoryForStaffAbsencesCore(Lazy<ICurrentContextForChangeHistory>
			                                         lazyCurrentContextForChangeHistory,
		                                         Lazy<IChangeHistoryForStaffAbsenceDataAccessor>
			                                         lazyChangeHistoryForStaffAbsenceDataAccessor) : base(
			lazyCurrentContextForChangeHistory, lazyChangeHistoryForStaffAbsenceDataAccessor)
		{
			this.lazyChangeHistoryForStaffAbsenceDataAccessor = lazyChangeHistoryForStaffAbsenceDataAccessor;
		}

		public Task<IEnumerable<ChangeHistoryEntryForStaffAbsenceDto>> GetChangeEntriesForStaffAbsencesAsync(
			ITimeFrame interval = null,
			long entryCreator = default,
			CancellationToken cancellationToken = default)
		{
			return ChangeHistoryForStaffAbsenceDataAccessor.GetChangeEntriesForStaffAbsencesAsync(interval,
				entryCreator, cancellationToken);
		}

		public async Task<ChangeHistoryEntryForStaffAbsenceDto> CreateChangeHistoryEntryForStaffAbsencesAsync(
			StaffAbsenceChangeType changeType, 
			StaffAbsenceDto oldValue,
			StaffAbsenceDto newValue, 
			CancellationToken cancellationToken = default)
		{
			// A null old value marks a created absence and a null new value a deleted one; a call
			// with both null is rejected.
			if (oldValue == null && newValue == null)
			{
				throw new ArgumentNullException("at least the old or the new value must be set");
			}

			if (!HasValueChanged(oldValue, newValue))
			{
				return null;
			}

			ChangeHistoryEntryForStaffAbsenceDto entryToInsert =
				GenerateChangeHistoryEntryDtoFromCurrentChangeContext<ChangeHistoryEntryForStaffAbsenceDto>();

			entryToInsert.ChangeType = changeType;
			entryToInsert.OldStaffAbsence = oldValue;
			entryToInsert.NewStaffAbsence = newValue;

			// ConfigureAwait(false) lets the continuation run on any thread; the observer calls
			// this from background work.
			return await ChangeHistoryForStaffAbsenceDataAccessor.CreateChangeHistoryEntryForStaffAbsencesAsync(
				entryToInsert, cancellationToken).ConfigureAwait(false);
		}

		protected override IEqualityComparer<StaffAbsenceDto> GetEqualityComparer()
		{
			return new AbsenceOfStaffDtoComparerForChangeHistory();
		}
	}
}
