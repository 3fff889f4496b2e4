/*
 * Serves reads of the stored time balance entries, one per staff member and calculated working
 * day; most methods pass the call straight to the data accessor. The only real computation is
 * GetTimeBalanceForWorkingDaysAsync. It loads one staff member's entries for a range, sorts them
 * by day and sums each component with Sum. It derives the balance from the last entry, and the
 * pre-balance from the first entry minus that day's change as rebuilt by GetBalanceChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccount
{
	/// <summary>
	/// Reads the stored time balance entries, one per staff member and calculated working day, and
	/// sums them up for ranges of days.
	/// </summary>
	public class TimeAccountBalanceCore : ITimeAccountBalanceCore
	{
		/// <summary>
		/// The only dependency: every read goes to the store through it.
		/// </summary>
		private readonly ITimeBalanceDataAccessor timeBalanceDataAccessor;

		public TimeAccountBalanceCore(ITimeBalanceDataAccessor timeBalanceDataAccessor)
		{
			this.timeBalanceDataAccessor = timeBalanceDataAccessor;
		}

		public Task<TimeSpan?> GetBalanceAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetBalanceAsync(staffId, workingDay, cancellationToken);
		}

		public Task<IDictionary<long, TimeSpan?>> GetBalanceAsync(IEnumerable<long> staffIds, Date workingDay, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(staffIds);

			// Duplicate ids are removed before the request, so each staff member is asked for
			// once.
			return timeBalanceDataAccessor.GetBalanceAsync(staffIds.Distinct().ToList(), workingDay, cancellationToken);
		}

		public Task<bool> IsWorkingDayCalculatedAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.IsWorkingDayCalculatedAsync(staffId, workingDay, cancellationToken);
		}

		/// <summary>
		/// The sums cover the entries inside the range. The balance is the one of the last entry,
		/// the pre-balance the one before the first entry, that is its balance minus its own change,
		/// so that the balance is always the pre-balance plus the summed changes.
		/// </summary>
		public async Task<TimeBalanceForRangeOfDaysDto> GetTimeBalanceForWorkingDaysAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(workingDays);

			// Sorting by working day makes First and Last below the earliest and the latest entry
			// in the range.
			IList<TimeBalanceEntryDto> timeBalanceEntries = (await timeBalanceDataAccessor.GetTimeBalanceEntriesForWorkingDaysAsync(workingDays, staffId, cancellationToken))
				.OrderBy(x => x.WorkingDay)
				.ToList();

			// With no entries in the range, every sum is zero, AreAnyTimeBalancesAvailable is
			// false, and PreBalance and Balance keep their default values.
			TimeBalanceForRangeOfDaysDto timeBalanceForRangeOfDays = new TimeBalanceForRangeOfDaysDto
			{
				RangeOfDays = workingDays,
				AreAnyTimeBalancesAvailable = timeBalanceEntries.Any(),
				SummedCreditedWorkedHours = Sum(timeBalanceEntries, x => x.TotalTime),
				SummedAllocatedHours = Sum(timeBalanceEntries, x => x.AllocatedTime),
				SummedEvaluatedAbsenceHours = Sum(timeBalanceEntries, x => x.AbsenceTime),
				SummedPremium = Sum(timeBalanceEntries, x => x.Premium),
				SummedVariableTimeAccountCorrection = Sum(timeBalanceEntries, x => x.VariableTimeAccountCorrection),
				SummedFixedTimeAccountCorrection = Sum(timeBalanceEntries, x => x.FixedTimeAccountCorrection),
				SummedHolidayTimeAccountCorrection = Sum(timeBalanceEntries, x => x.HolidayTimeAccountCorrection),
				SummedPremiumTimeAccountCorrection = Sum(timeBalanceEntries, x => x.PremiumTimeAccountCorrection),
				SummedAutoVariableTimeAccountCorrection = Sum(timeBalanceEntries, x => x.AutoVariableTimeAccountCorrection),
				SummedAutoFixedTimeAccountCorrection = Sum(timeBalanceEntries, x => x.AutoFixedTimeAccountCorrection),
				SummedAutoIncludedOvertimeTimeAccountCorrection = Sum(timeBalanceEntries, x => x.AutoIncludedOvertimeTimeAccountCorrection)
			};

			// As for a month: worked time plus absence time, and that set against the allocated time.
			timeBalanceForRangeOfDays.TotalTimeWithAbsenceTime = timeBalanceForRangeOfDays.SummedCreditedWorkedHours + timeBalanceForRangeOfDays.SummedEvaluatedAbsenceHours;
			// Example: 160 h worked plus 8 h absence gives 168 h; against 170 h allocated, the
			// carry-over is -2 h. Time account corrections and premium are not part of it.
			timeBalanceForRangeOfDays.CarryOverWorkingTime = timeBalanceForRangeOfDays.TotalTimeWithAbsenceTime - timeBalanceForRangeOfDays.SummedAllocatedHours;

			if (timeBalanceForRangeOfDays.AreAnyTimeBalancesAvailable)
			{
				TimeBalanceEntryDto firstTimeBalanceEntry = timeBalanceEntries.First();
				// Example: a first entry with a balance of 5 h, 8 h worked, 7 h allocated and no
				// absence or corrections changed the balance by 1 h, so the pre-balance is 4 h.
				timeBalanceForRangeOfDays.PreBalance = firstTimeBalanceEntry.Balance - GetBalanceChange(firstTimeBalanceEntry);
				// This is the balance of the latest entry in the range, even when some days in the
				// range have no entry.
				timeBalanceForRangeOfDays.Balance = timeBalanceEntries.Last().Balance;
			}

			return timeBalanceForRangeOfDays;
		}

		public Task<IDictionary<long, Date?>> GetLatestCalculatedWorkingDaysAsync(CancellationToken cancellationToken = default)
		{
			// Gives the latest calculated working day for every staff member, keyed by staff id.
			return timeBalanceDataAccessor.GetLatestCalculatedWorkingDaysOfAllStaffAsync(cancellationToken);
		}

		public Task<Date?> GetLatestCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetLatestCalculatedWorkingDayAsync(staffId, cancellationToken);
		}

		public Task<IEnumerable<EarliestAndLatestCalculatedWorkingDayDto>> GetEarliestAndLatestCalculatedWorkingDayAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetEarliestAndLatestCalculatedWorkingDayAsync(staffIds, cancellationToken);
		}

		public async Task<EarliestAndLatestCalculatedWorkingDayDto> GetEarliestAndLatestCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default)
		{
			// Single throws unless the accessor returns exactly one result for the one id.
			return (await timeBalanceDataAccessor.GetEarliestAndLatestCalculatedWorkingDayAsync(staffId.ToEnumerable(), cancellationToken)).Single();
		}

		public Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetTimeBalanceEntriesForWorkingDaysAsync(workingDays, staffId, cancellationToken);
		}

		public Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetTimeBalanceEntriesForWorkingDaysAsync(workingDays, cancellationToken);
		}

		public Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetTimeBalanceEntriesForWorkingDaysAsync(workingDays, staffIds, cancellationToken);
		}

		public Task<IEnumerable<TimeBalanceEntryDto>> GetLatestCalculatedTimeBalanceEntryAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetLatestCalculatedTimeBalanceEntryAsync(staffIds, cancellationToken);
		}

		public Task<TimeBalanceEntryDto> GetLatestCalculatedTimeBalanceEntryAsync(long staffId, CancellationToken cancellationToken = default)
		{
			return timeBalanceDataAccessor.GetLatestCalculatedTimeBalanceEntryAsync(staffId, cancellationToken);
		}

		/// <summary>
		/// The change the entry's day made to the balance: worked time minus allocated time plus
		/// absence time plus all time account corrections.
		/// </summary>
		private static TimeSpan GetBalanceChange(TimeBalanceEntryDto timeBalanceEntry)
		{
			// Worked time minus allocated time plus absence time, plus every time account
			// correction. The Premium value itself is left out; only PremiumTimeAccountCorrection
			// counts. Example: 8 h worked, 7 h allocated, 0 h absence and a correction of -0.5 h
			// give 0.5 h.
			return timeBalanceEntry.TotalTime - timeBalanceEntry.AllocatedTime + timeBalanceEntry.AbsenceTime +
				timeBalanceEntry.VariableTimeAccountCorrection + timeBalanceEntry.FixedTimeAccountCorrection +
				timeBalanceEntry.HolidayTimeAccountCorrection + timeBalanceEntry.PremiumTimeAccountCorrection +
				timeBalanceEntry.AutoVariableTimeAccountCorrection + timeBalanceEntry.AutoFixedTimeAccountCorrection +
				timeBalanceEntry.AutoIncludedOvertimeTimeAccountCorrection;
		}

		private static TimeSpan Sum(IEnumerable<TimeBalanceEntryDto> timeBalanceEntries, Func<TimeBalanceEntryDto, TimeSpan> selector)
		{
			// The ticks are added as long values, so an empty sequence gives TimeSpan.Zero.
			// Enumerable.Sum over long throws OverflowException if the total overflows.
			return TimeSpan.FromTicks(timeBalanceEntries.Sum(x => selector(x).Ticks));
		}
	}
}
