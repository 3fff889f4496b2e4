/*
 * Calculates each staff member's daily time balances up to today, stores one entry per day and
 * tells subscribed observers which stored entries were added, changed or deleted. The public
 * methods settle which staff to calculate (one member, a staff group, all staff or a given list)
 * and where to start (a given date, the first day of a calculation month, or after the last stored
 * balance). They then pass each distinct staff id, one at a time, to CalculateTimeBalanceAsync.
 * That method asks GetTimeBalanceCalculationInformationAsync for the range and a validity,
 * evaluates the working days, stores the unbroken run of balances, deletes stored entries from the
 * end of that run on, and sends the changes to every observer in the shared observers list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccount
{
	/// <summary>
	/// Calculates the balances of staff members day by day up to today and stores one time balance
	/// entry per day. A day's balance continues from the day before, so a calculation starts either
	/// at the first contract assignment or right after a stored balance, never inside a closed time
	/// account, and ends at the first day without a balance.
	/// </summary>
	public class TimeAccountBalanceCalculationCore : ITimeAccountBalanceCalculationCore
	{
		/// <summary>
		/// Static, so it is shared by all instances; each calculation that stores balances writes
		/// one summary line through it.
		/// </summary>
		private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeAccountBalanceCalculationCore>();

		/// <summary>
		/// Instance state shared by Subscribe, SubscribeMany and InformObservers. Subscribe adds an
		/// observer only once, and each returned Unsubscriber is given this same list.
		/// </summary>
		private readonly IList<IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>> observers = new List<IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>>();

		private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
		private readonly ITimeBalanceDataAccessor timeBalanceDataAccessor;
		private readonly IContractCore contractCore;
		private readonly IContractAnalysisCore contractAnalysisCore;
		private readonly ITimeAccountManagementCore timeAccountManagementCore;
		private readonly IStaffCore staffCore;
		private readonly IStaffGroupCoreBase staffGroupCoreBase;

		public TimeAccountBalanceCalculationCore(IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
			ITimeBalanceDataAccessor timeBalanceDataAccessor,
			IContractCore contractCore,
			IContractAnalysisCore contractAnalysisCore,
			ITimeAccountManagementCore timeAccountManagementCore,
			IStaffCore staffCore,
			IStaffGroupCoreBase staffGroupCoreBase)
		{
			this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
			this.timeBalanceDataAccessor = timeBalanceDataAccessor;
			this.contractCore = contractCore;
			this.contractAnalysisCore = contractAnalysisCore;
			this.timeAccountManagementCore = timeAccountManagementCore;
			this.staffCore = staffCore;
			this.staffGroupCoreBase = staffGroupCoreBase;
		}

		#region Calculation

		/// <summary>
		/// Without a start date the balances are calculated again from the first day that may be
		/// calculated.
		/// </summary>
		public Task<TimeBalanceCalculationResultDto> CalculateTimeBalanceForSingleStaffAsync(long staffId, Date? from = null, CancellationToken cancellationToken = default)
		{
			// Passing false means the given date, or else the first day with an assigned contract,
			// is used as the start, not the day after the last stored balance.
			return CalculateTimeBalanceAsync(staffId, from, false, cancellationToken);
		}

		public async Task<TimeBalanceCalculationResultDto> CalculateTimeBalanceForSingleStaffAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(calculationMonth);

			// The staff member's own month definition decides the first day. Only the start is
			// taken from the month: the calculation still runs up to today, not to the month's
			// end.
			MonthDefinitionDto monthDefinition = await contractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);
			return await CalculateTimeBalanceAsync(staffId, monthDefinition.FirstDayOfMonth, false, cancellationToken);
		}

		public async Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForStaffOfStaffGroupAsync(long staffGroupId, Date? from = null, CancellationToken cancellationToken = default)
		{
			// Group membership is taken as of today, not as of the requested start date.
			IEnumerable<long> staffIds = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
			return await CalculateTimeBalanceForSeveralStaffAsync(staffIds, from, cancellationToken);
		}

		public async Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForStaffOfStaffGroupAsync(long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default)
		{
			IEnumerable<long> staffIds = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
			return await CalculateTimeBalanceForSeveralStaffAsync(staffIds, calculationMonth, cancellationToken);
		}

		public async Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForAllStaffAsync(Date? from = null, CancellationToken cancellationToken = default)
		{
			IEnumerable<long> staffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
			return await CalculateTimeBalanceForSeveralStaffAsync(staffIds, from, cancellationToken);
		}

		public async Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForAllStaffAsync(CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default)
		{
			IEnumerable<long> staffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
			return await CalculateTimeBalanceForSeveralStaffAsync(staffIds, calculationMonth, cancellationToken);
		}

		public async Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForSeveralStaffAsync(IEnumerable<long> staffIds, Date? from = null, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(staffIds);

			IList<TimeBalanceCalculationResultDto> results = new List<TimeBalanceCalculationResultDto>();
			// Distinct makes sure a staff member listed twice is calculated once. The members are
			// calculated one after another, and the results keep the order in which each id first
			// appears.
			foreach (long staffId in staffIds.Distinct().ToList())
			{
				results.Add(await CalculateTimeBalanceAsync(staffId, from, false, cancellationToken));
			}

			return results;
		}

		/// <summary>
		/// Only the days after the last stored balance are calculated, up to today.
		/// </summary>
		public Task<TimeBalanceCalculationResultDto> EnsureCalculatedTimeBalancesAsync(long staffId, CancellationToken cancellationToken = default)
		{
			// Passing true ignores any start date and continues after the last stored balance, or
			// from the first contract day when none is stored.
			return CalculateTimeBalanceAsync(staffId, null, true, cancellationToken);
		}

		public async Task<IEnumerable<TimeBalanceCalculationResultDto>> EnsureCalculatedTimeBalancesAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(staffIds);

			IList<TimeBalanceCalculationResultDto> results = new List<TimeBalanceCalculationResultDto>();
			foreach (long staffId in staffIds.Distinct().ToList())
			{
				results.Add(await CalculateTimeBalanceAsync(staffId, null, true, cancellationToken));
			}

			return results;
		}

		/// <summary>
		/// Each staff member starts at the first day of its own month, which may differ with
		/// deviant evaluation months.
		/// </summary>
		private async Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForSeveralStaffAsync(IEnumerable<long> staffIds, CalculationMonthDto calculationMonth, CancellationToken cancellationToken)
		{
			CheckUtils.EnsureNotNull(staffIds, calculationMonth);

			IList<long> staffIdList = staffIds.Distinct().ToList();
			// Returns early, so no month definitions are requested for an empty set.
			if (staffIdList.Empty())
			{
				return new List<TimeBalanceCalculationResultDto>();
			}

			IDictionary<long, MonthDefinitionDto> monthDefinitions = await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth, staffIdList, cancellationToken);

			IList<TimeBalanceCalculationResultDto> results = new List<TimeBalanceCalculationResultDto>();
			foreach (long staffId in staffIdList)
			{
				// The dictionary indexer throws KeyNotFoundException if no month definition came
				// back for a staff id.
				results.Add(await CalculateTimeBalanceAsync(staffId, monthDefinitions[staffId].FirstDayOfMonth, false, cancellationToken));
			}

			return results;
		}

		private async Task<TimeBalanceCalculationResultDto> CalculateTimeBalanceAsync(long staffId, Date? from, bool isContinuingAfterLatestCalculatedWorkingDay, CancellationToken cancellationToken)
		{
			// The information carries the range to calculate, or a validity that explains why
			// nothing is calculated.
			TimeBalanceCalculationInformationDto information = await GetTimeBalanceCalculationInformationAsync(staffId, from, isContinuingAfterLatestCalculatedWorkingDay, cancellationToken);
			TimeBalanceCalculationResultDto result = new TimeBalanceCalculationResultDto
			{
				Information = information,
				UpdatedTimeBalanceEntries = new List<TimeBalanceEntryDto>()
			};

			// With no recalculation needed, the result holds the information and an empty entry
			// list; nothing is stored or deleted, and observers are not informed.
			if (!information.MustTimeBalancesBeRecalculated)
			{
				return result;
			}

			// Sorting by date is required, because TakeWhile below must follow the days in order
			// to keep the balances an unbroken chain.
			IList<EvaluatedWorkingDayDto> evaluatedWorkingDays = (await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffId, information.CalculationRange, null, false, cancellationToken))
				.OrderBy(x => x.Date)
				.ToList();

			// The balances form a chain from day to day, so the first day without a balance (a
			// day still ahead, without contract or with an invalid definition) ends it.
			IList<TimeBalanceEntryDto> timeBalanceEntries = evaluatedWorkingDays.TakeWhile(x => x.Balance.HasValue).Select(ToTimeBalanceEntry).ToList();
			// A day without a balance that is valid or has no assigned contract ends the chain
			// without any error. Otherwise the calculation is marked invalid at that day. Example:
			// for a range of the 1st to the 10th, with balances up to the 6th and an invalid 7th,
			// entries for the 1st to the 6th are stored, and InvalidWorkingDay is the 7th.
			EvaluatedWorkingDayDto firstEvaluatedWorkingDayWithoutBalance = evaluatedWorkingDays.FirstOrDefault(x => !x.Balance.HasValue);
			if (firstEvaluatedWorkingDayWithoutBalance != null && !firstEvaluatedWorkingDayWithoutBalance.IsValidOrUnassignedContract)
			{
				information.Validity = TimeBalanceCalculationSettingsValidityType.WorkingDaysAreInvalid;
				information.InvalidWorkingDay = firstEvaluatedWorkingDayWithoutBalance.Date;
			}

			// Stored balances from the end of the chain on are no longer valid.
			Date firstWorkingDayWithoutBalance = firstEvaluatedWorkingDayWithoutBalance?.Date ?? information.CalculationRange.LastDate.AddDay();

			// The stored entries must be read before the delete and the update below, so the
			// events can compare each new entry with the value it replaces.
			IList<TimeBalanceEntryDto> previousTimeBalanceEntries = (await timeBalanceDataAccessor.GetTimeBalanceEntriesForWorkingDaysAsync(information.CalculationRange, staffId, cancellationToken)).ToList();
			// If every day in the range has a balance, this deletes from the day after the range's
			// end, that is, from tomorrow on. The deleted days all come after the entries being
			// updated, so no day is both updated and deleted.
			IList<TimeBalanceEntryDto> deletedTimeBalanceEntries = (await timeBalanceDataAccessor.DeleteAllTimeBalanceEntriesFromDateOnAsync(staffId, firstWorkingDayWithoutBalance, cancellationToken)).ToList();
			// The result holds the entries that the accessor returns, not the ones built above.
			IList<TimeBalanceEntryDto> updatedTimeBalanceEntries = (await timeBalanceDataAccessor.UpdateTimeBalanceEntriesAsync(timeBalanceEntries, cancellationToken)).ToList();
			result.UpdatedTimeBalanceEntries = updatedTimeBalanceEntries;

			// Each updated entry is matched with the earlier stored entry for the same working
			// day. With no match it becomes an Added event; with a match, the constructor is given
			// the new entry and the earlier one. Deleted entries are appended as Deleted events.
			IList<TimeBalanceEntryChangedEvent> changedEvents = updatedTimeBalanceEntries
				.Select(updatedTimeBalanceEntry =>
				{
					TimeBalanceEntryDto previousTimeBalanceEntry = previousTimeBalanceEntries.FirstOrDefault(x => x.WorkingDay == updatedTimeBalanceEntry.WorkingDay);
					return previousTimeBalanceEntry == null
						? new TimeBalanceEntryChangedEvent(ChangedEventType.Added, updatedTimeBalanceEntry)
						: new TimeBalanceEntryChangedEvent(updatedTimeBalanceEntry, previousTimeBalanceEntry);
				})
				.Concat(deletedTimeBalanceEntries.Select(x => new TimeBalanceEntryChangedEvent(ChangedEventType.Deleted, x)))
				.ToList();

			// Observers are informed only when at least one entry was stored or deleted.
			if (changedEvents.Any())
			{
				InformObservers(changedEvents);
			}

			logger.Info($"time balances of staff with id {staffId} calculated from {information.CalculationRange.FirstDate} to {information.CalculationRange.LastDate}: " +
				$"{updatedTimeBalanceEntries.Count} changed, {deletedTimeBalanceEntries.Count} deleted");

			return result;
		}

		/// <summary>
		/// Decides which days of the staff member are calculated. The checks run in this order:
		/// the staff member needs a contract assignment; the start is the requested day, the day
		/// after the last stored balance or the first contract assignment; it is moved behind a
		/// closed time account and back to the day after the last stored balance, as a day needs
		/// the balance of the day before; the calculation ends today.
		/// </summary>
		private async Task<TimeBalanceCalculationInformationDto> GetTimeBalanceCalculationInformationAsync(long staffId, Date? from, bool isContinuingAfterLatestCalculatedWorkingDay,
			CancellationToken cancellationToken)
		{
			// The requested date is kept here, even though the start may be moved below.
			TimeBalanceCalculationInformationDto information = new TimeBalanceCalculationInformationDto(staffId)
			{
				OriginalCalculationStartDate = from
			};

			// Without any contract assignment, the method stops before it reads time account
			// settings or stored balances, and CalculationRange stays unset.
			Date? firstDateWithAssignedContract = await contractCore.GetFirstDateWithAssignedContractAsync(staffId, cancellationToken);
			information.FirstDateWithAssignedContract = firstDateWithAssignedContract;
			if (!firstDateWithAssignedContract.HasValue)
			{
				information.Validity = TimeBalanceCalculationSettingsValidityType.StaffNeverHasAnyAssignedContract;
				return information;
			}

			TimeAccountSettingsDto timeAccountSettings = await timeAccountManagementCore.GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);
			Date? closingDate = timeAccountSettings.ClosingDate;
			information.ClosingDate = closingDate;

			// Single throws unless the accessor returns exactly one result for the one id.
			Date? latestCalculatedWorkingDay = (await timeBalanceDataAccessor.GetEarliestAndLatestCalculatedWorkingDayAsync(staffId.ToEnumerable(), cancellationToken)).Single().LatestCalculatedWorkingDay;

			Date start;
			if (isContinuingAfterLatestCalculatedWorkingDay)
			{
				// Continues with the day after the last stored balance; if none is stored, the
				// first contract day is used.
				start = latestCalculatedWorkingDay?.AddDay() ?? firstDateWithAssignedContract.Value;
			}
			else
			{
				// Otherwise the start is the requested day, or the first contract day when no day
				// is given.
				start = from ?? firstDateWithAssignedContract.Value;
			}

			// Never starts before the first contract day.
			if (start < firstDateWithAssignedContract.Value)
			{
				start = firstDateWithAssignedContract.Value;
			}

			// The balances of a closed time account are final.
			if (closingDate.HasValue && start <= closingDate.Value)
			{
				// Example: with a closing date of 31 March and a requested start of 10 March, the
				// start becomes 1 April.
				start = closingDate.Value.AddDay();
			}

			// Only the first day of the first contract assignment starts without the balance of
			// the day before.
			if (start > firstDateWithAssignedContract.Value && (!latestCalculatedWorkingDay.HasValue || latestCalculatedWorkingDay.Value < start.ReduceDay()))
			{
				// Moving back would need a balance on or after the closing date. If the last
				// stored balance lies before the closing date (or none is stored), that move would
				// enter the closed account. Example: closing date 31 March, last balance 15 March,
				// start 1 April, so the dates conflict. With a last balance of 31 March and a
				// start of 5 April, the start becomes 1 April instead.
				if (closingDate.HasValue && (!latestCalculatedWorkingDay.HasValue || latestCalculatedWorkingDay.Value < closingDate.Value))
				{
					information.Validity = TimeBalanceCalculationSettingsValidityType.ClosingDateConflictsWithCalculationDate;
					return information;
				}

				// Example: with a last stored balance on 10 May and a requested start of 20 May,
				// the calculation starts on 11 May.
				start = latestCalculatedWorkingDay?.AddDay() ?? firstDateWithAssignedContract.Value;
			}

			// The calculation always runs up to today.
			Date end = ItensoDateUtils.Now;
			// This happens, for example, when the calculation continues after the last stored
			// balance and that balance is already today's.
			if (start > end)
			{
				information.Validity = TimeBalanceCalculationSettingsValidityType.TimeBalancesAreUpToDate;
				return information;
			}

			information.CalculationRange = new DateFrame(start, end);
			information.Validity = TimeBalanceCalculationSettingsValidityType.TimeBalancesCanBeCalculated;
			return information;
		}

		/// <summary>
		/// This is only called on days that have a balance, so GetValueOrDefault never hides a
		/// missing balance. Evaluation parts that are missing are stored as zero.
		/// </summary>
		private static TimeBalanceEntryDto ToTimeBalanceEntry(EvaluatedWorkingDayDto evaluatedWorkingDay)
		{
			EvaluatedWorkingDayResultDto evaluation = evaluatedWorkingDay.Evaluation;

			return new TimeBalanceEntryDto(evaluatedWorkingDay.StaffId, evaluatedWorkingDay.Date)
			{
				Balance = evaluatedWorkingDay.Balance.GetValueOrDefault(),
				TotalTime = evaluation?.TotalTime ?? TimeSpan.Zero,
				AllocatedTime = evaluation?.AllocatedTime ?? TimeSpan.Zero,
				AbsenceTime = evaluation?.AbsenceTime ?? TimeSpan.Zero,
				Premium = evaluation?.PremiumEvaluation?.OverallPremium ?? TimeSpan.Zero,
				VariableTimeAccountCorrection = evaluation?.VariableTimeAccountCorrection ?? TimeSpan.Zero,
				FixedTimeAccountCorrection = evaluation?.FixedTimeAccountCorrection ?? TimeSpan.Zero,
				HolidayTimeAccountCorrection = evaluation?.HolidayTimeAccountCorrection ?? TimeSpan.Zero,
				PremiumTimeAccountCorrection = evaluation?.PremiumTimeAccountCorrection ?? TimeSpan.Zero,
				AutoVariableTimeAccountCorrection = evaluation?.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoVariableTimeAccountCorrection ?? TimeSpan.Zero,
				AutoFixedTimeAccountCorrection = evaluation?.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoFixedTimeAccountCorrection ?? TimeSpan.Zero,
				AutoIncludedOvertimeTimeAccountCorrection = evaluation?.CalculatedAutoIncludedOvertimeTimeAccountCorrection?.AutoIncludedOvertimeTimeAccountCorrection ?? TimeSpan.Zero
			};
		}

		#endregion

		#region Observable

		/// <summary>
		/// The Unsubscriber objects returned by Subscribe are not kept here.
		/// </summary>
		public void SubscribeMany(IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>[] observers)
		{
			foreach (IObserver<IEnumerable<TimeBalanceEntryChangedEvent>> observer in observers)
			{
				Subscribe(observer);
			}
		}

		public IDisposable Subscribe(IObserver<IEnumerable<TimeBalanceEntryChangedEvent>> observer)
		{
			// Contains uses the observer's default equality, so the same instance is never added
			// twice.
			if (!this.observers.Contains(observer))
			{
				this.observers.Add(observer);
			}

			// An unsubscriber is returned even when the observer was already in the list.
			return new Unsubscriber<IEnumerable<TimeBalanceEntryChangedEvent>>(this.observers, observer);
		}

		private void InformObservers(IEnumerable<TimeBalanceEntryChangedEvent> changedEvents)
		{
			// Every observer gets the same batch on its own task.
			foreach (IObserver<IEnumerable<TimeBalanceEntryChangedEvent>> observer in this.observers)
			{
				// Each OnNext runs on its own task from DefaultTaskScheduler, and the calculation
				// does not wait for it. All observers receive the same list instance, possibly at
				// the same time.
				DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for changed time balance entries");
			}
		}

		#endregion
	}
}
