/*
 * Records and reads change history for time bookings. Creating an entry rejects a call that has
 * neither value and returns null when the base class finds old and new unchanged. Otherwise it
 * fills an entry built from the current change context with the change type and both bookings, and
 * the data accessor stores it. Reading passes the interval and creator filter straight to the same
 * accessor, which sits behind a Lazy shared with the base class and is resolved on first use.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
	public class ChangeHistoryForBookingsCore : ChangeHistoryCore<TimeBookingDto,
		                                            IChangeHistoryForBookingsDataAccessor>,
	                                            IChangeHistoryForBookingsCore
	{
		private readonly Lazy<IChangeHistoryForBookingsDataAccessor> lazyChangeHistoryForBookingsDataAccessor;

		private IChangeHistoryForBookingsDataAccessor ChangeHistoryForBookingsDataAccessor =>
			lazyChangeHistoryForBookingsDataAccessor.Value;

		public ChangeHistoryForBookingsCore(Lazy<ICurrentContextForChangeHistory> lazyCurrentContextForChangeHistory,
		                                    Lazy<IChangeHistoryForBookingsDataAccessor>
			                                    lazyChangeHistoryForBookingsDataAccessor) : base(
			lazyCurrentContextForChangeHistory, lazyChangeHistoryForBookingsDataAccessor)
		{
			this.lazyChangeHistoryForBookingsDataAccessor = lazyChangeHistoryForBookingsDataAccessor;
		}

		public async Task<ChangeHistoryEntryForTimeBookingDto> CreateChangeHistoryEntryForTimeBookingAsync(
			TimeBookingChangeType changeType,
			TimeBookingDto oldValue,
			TimeBookingDto newValue,
			CancellationToken cancellationToken = default)
		{
			// One side may be null: a null old value stands for a booking that appeared, a null
			// new value for one that was deleted.
			if (oldValue == null && newValue == null)
			{
				throw new ArgumentNullException("at least the old or the new value must be set");
			}

			// Returning null here means no entry is written; the observer awaits this call and
			// discards the result.
			if (!HasValueChanged(oldValue, newValue))
			{
				return null;
			}

			ChangeHistoryEntryForTimeBookingDto entryToInsert =
				GenerateChangeHistoryEntryDtoFromCurrentChangeContext<ChangeHistoryEntryForTimeBookingDto>();

			entryToInsert.ChangeType = changeType;
			entryToInsert.OldTimeBooking = oldValue;
			entryToInsert.NewTimeBooking = newValue;

			return await ChangeHistoryForBookingsDataAccessor
			             .CreateChangeHistoryEntryForTimeBookingAsync(entryToInsert, cancellationToken)
			             .ConfigureAwait(false);
		}

		public Task<IEnumerable<ChangeHistoryEntryForTimeBookingDto>> GetChangeEntriesForTimeBookingsAsync(
			ITimeFrame interval = null,
			long entryCreator = default,
			CancellationToken cancellationToken = default)
		{
			return ChangeHistoryForBookingsDataAccessor.GetChangeEntriesForTimeBookingsAsync(interval,
			                                                                                 entryCreator,
			                                                                                 cancellationToken);
		}

		/// <summary>
		/// Hands the base class a new TimeBookingComparerForChangeHistory on each call. The
		/// comparer has no fields, so a fresh instance behaves exactly like a reused one.
		/// </summary>
		protected override IEqualityComparer<TimeBookingDto> GetEqualityComparer()
		{
			return new TimeBookingComparerForChangeHistory();
		}
	}
}
