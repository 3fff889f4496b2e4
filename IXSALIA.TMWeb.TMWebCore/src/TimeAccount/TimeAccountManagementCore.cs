/*
 * Manages each staff member's time-account closing date, the last day up to which a staff member's
 * time data may no longer be edited, and answers whether a timestamp, interval or working day
 * falls in that closed range. Read methods load TimeAccountSettingsDto through the data accessor
 * and turn the optional closing date into a date frame or a time frame that starts at
 * DateTime.MinValue. Close and open methods, for one staff member, all staff or a staff group and
 * by date or calculation month, funnel into a single-staff method that checks preconditions,
 * writes the new closing date and returns a result DTO instead of throwing. An automatic close
 * moves every given staff member's closing date to the end of a month a configured number of
 * months back and records failures in the error history. Manual openings made today are remembered
 * in a process-wide static set so that the automatic close skips those staff members for the rest
 * of the day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebException.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebTransaction;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccount
{
	public class TimeAccountManagementCore : TransactionCore, ITimeAccountManagementCore
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeAccountManagementCore>();

		#region Lock Object

		/// <summary>
		/// Guards every read and write of the static manually-opened set below, which is shared by
		/// all instances in the process.
		/// </summary>
		private static readonly object staffIdsWithManuallyOpenedTimeAccountWithDateLocker = new object();

		#endregion

		#region Properties

		/// <summary>
		/// Holds the staff whose time account was opened by hand, together with the day that set
		/// belongs to; it is null until the first opening and is discarded once its day is no
		/// longer today.
		/// </summary>
		private static StaffIdsWithManuallyOpenedTimeAccountWithDate staffIdsWithManuallyOpenedTimeAccountWithDate;

		#endregion

		/// <summary>
		/// Set of staff ids tied to one calendar day; callers replace the whole object when the day
		/// changes instead of clearing it.
		/// </summary>
		private class StaffIdsWithManuallyOpenedTimeAccountWithDate
		{
			public readonly Date Date;

			private readonly IList<long> staffIds = new List<long>();

			public StaffIdsWithManuallyOpenedTimeAccountWithDate(Date date)
			{
				Date = date;
			}

			/// <summary>
			/// Returns a copy, so a caller can enumerate it after leaving the lock while other
			/// threads keep adding ids.
			/// </summary>
			public IEnumerable<long> StaffIds => staffIds.ToList();

			/// <summary>
			/// AddDistinct keeps each id at most once even when the same staff member is opened
			/// several times in a day.
			/// </summary>
			public void AddStaff(long staffId)
			{
				staffIds.AddDistinct(staffId);
			}
		}

		/// <summary>
		/// Each dependency is wrapped in Lazy and read only through the properties below, so it is
		/// resolved on first use rather than when this core is built.
		/// </summary>
		private readonly Lazy<ITimeAccountDataAccessor> lazyTimeAccountDataAccessor;
		private readonly Lazy<IStaffCore> lazyStaffCore;
		private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;
		private readonly Lazy<IContractAnalysisCore> lazyContractAnalysisCore;
		private readonly Lazy<IConfigurationCore> lazyConfigurationCoreBase;
		private readonly Lazy<ITimeAccountBalanceCore> lazyTimeAccountBalanceCore;
		private readonly Lazy<IContractCore> lazyContractCore;
		private readonly Lazy<IErrorHistoryCore> lazyErrorHistoryCore;

		#region Dependencies

		private ITimeAccountDataAccessor TimeAccountDataAccessor => lazyTimeAccountDataAccessor.Value;

		private IStaffCore StaffCore => lazyStaffCore.Value;

		private IStaffGroupCoreBase StaffGroupCoreBase => lazyStaffGroupCoreBase.Value;

		private IContractAnalysisCore ContractAnalysisCore => lazyContractAnalysisCore.Value;

		private IConfigurationCore ConfigurationCoreBase => lazyConfigurationCoreBase.Value;

		private ITimeAccountBalanceCore TimeAccountBalanceCore => lazyTimeAccountBalanceCore.Value;

		private IContractCore ContractCore => lazyContractCore.Value;

		private IErrorHistoryCore ErrorHistoryCore => lazyErrorHistoryCore.Value;

		#endregion

		#region Constructor

		/// <summary>
		/// Only stores the Lazy wrappers; no Value is read here, so no dependency is created during
		/// construction.
		/// </summary>
		public TimeAccountManagementCore(Lazy<ITimeAccountDataAccessor> lazyTimeAccountDataAccessor,
			Lazy<IStaffCore> lazyStaffCore, Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase,
			Lazy<IContractAnalysisCore> lazyContractAnalysisCore,
			Lazy<IConfigurationCore> lazyConfigurationCoreBase,
			Lazy<ITimeAccountBalanceCore> lazyTimeAccountBalanceCore,
			Lazy<IContractCore> lazyContractCore,
			Lazy<IErrorHistoryCore> lazyErrorHistoryCore)
		{
			this.lazyTimeAccountDataAccessor = lazyTimeAccountDataAccessor;
			this.lazyStaffCore = lazyStaffCore;
			this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
			this.lazyContractAnalysisCore = lazyContractAnalysisCore;
			this.lazyConfigurationCoreBase = lazyConfigurationCoreBase;
			this.lazyTimeAccountBalanceCore = lazyTimeAccountBalanceCore;
			this.lazyContractCore = lazyContractCore;
			this.lazyErrorHistoryCore = lazyErrorHistoryCore;
		}

		#endregion

		#region Time Account Settings

		public Task<TimeAccountSettingsDto> GetTimeAccountSettingsOfStaffAsync(long staffId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return TimeAccountDataAccessor.GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);
		}

		public Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfStaffAsync(
			IEnumerable<long> staffIds,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return TimeAccountDataAccessor.GetTimeAccountSettingsOfStaffAsync(staffIds, cancellationToken);
		}

		public Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfAllStaffAsync(
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return TimeAccountDataAccessor.GetTimeAccountSettingsOfAllStaffAsync(cancellationToken);
		}

		public async Task<bool> IsTimeAccountOpenedAtTimestampAsync(long staffId, DateTime timestamp,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			// A timestamp is wrapped as a TimeFrame starting at that instant, and the shared range
			// check tests only that start.
			return await IsTimeAccountOpenedAtTimeRangeAsync(staffId, new TimeFrame(timestamp), cancellationToken);
		}

		public async Task CheckIsTimeAccountOpenedAtTimestampAsync(long staffId, DateTime timestamp,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			// The throw helper always throws, so reaching the end of this method means the account
			// is open.
			if (!await IsTimeAccountOpenedAtTimestampAsync(staffId, timestamp, cancellationToken))
			{
				await ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(staffId, cancellationToken);
			}
		}

		public async Task<bool> IsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(long staffId, Date workingDay,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			// The validity period of a working day can differ from the calendar day, so the check
			// uses the period from the contract analysis.
			WorkingDayDefinitionDto workingDayDefinition =
				await ContractAnalysisCore.GetWorkingDayDefinitionAsync(staffId, workingDay, cancellationToken);
			// When the staff member has no valid working day definition for that day there is no
			// period to test, and the day counts as open.
			if (!workingDayDefinition.IsValid)
			{
				return true;
			}

			return await IsTimeAccountOpenedAtTimeRangeAsync(staffId, workingDayDefinition.ValidityTimePeriod,
				cancellationToken);
		}

		public async Task CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(long staffId, Date workingDay,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			if (!await IsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffId, workingDay, cancellationToken))
			{
				await ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(staffId, cancellationToken);
			}
		}

		public async Task<bool> IsTimeAccountOpenedAtWorkingDayAsync(long staffId, Date calendarDay,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			IDateFrame dateFrameForClosedTimeAccountOfStaff =
				await GetDateFrameForClosedTimeAccountOfStaffAsync(staffId, cancellationToken);
			// A null frame means there is no closing date to compare against, so the day counts as
			// open.
			if (dateFrameForClosedTimeAccountOfStaff == null)
			{
				return true;
			}

			// The closed frame runs from DateTime.MinValue to the closing date, so any day on or
			// before the closing date is reported as closed.
			return !dateFrameForClosedTimeAccountOfStaff.HasInside(calendarDay);
		}

		public async Task CheckIsTimeAccountOpenedAtWorkingDayAsync(long staffId, Date calendarDay,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			if (!await IsTimeAccountOpenedAtWorkingDayAsync(staffId, calendarDay, cancellationToken))
			{
				await ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(staffId, cancellationToken);
			}
		}

		/// <summary>
		/// Checks many staff at once and throws for the first staff member found with a closed
		/// account; the others are not reported.
		/// </summary>
		public async Task CheckAreTimeAccountOpenedAtWorkingDayForStaffAsync(
			IDictionary<long, Date> staffWithWorkingDays, CancellationToken cancellationToken = default(CancellationToken))
		{
			IDictionary<long, bool> timeAccountOpenedAtWorkingDayForStaff =
				await AreTimeAccountOpenedAtWorkingDayForStaffAsync(staffWithWorkingDays, cancellationToken);
			// When every account is open, FirstOrDefault returns the default pair whose key is 0,
			// which the next check reads as no closed account.
			KeyValuePair<long, bool> kvpOfStaffWithClosedTimeAccount =
				timeAccountOpenedAtWorkingDayForStaff.FirstOrDefault(kvp => !kvp.Value);
			long staffIdWithClosedTimeAccount = kvpOfStaffWithClosedTimeAccount.Key;
			if (staffIdWithClosedTimeAccount != default(long))
			{
				await ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(staffIdWithClosedTimeAccount,
					cancellationToken);
			}
		}

		/// <summary>
		/// Loads all settings in one call and then evaluates each staff member's own date against
		/// that staff member's settings.
		/// </summary>
		public async Task<IDictionary<long, bool>> AreTimeAccountOpenedAtWorkingDayForStaffAsync(
			IDictionary<long, Date> staffWithWorkingDays, CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<TimeAccountSettingsDto> timeAccountSettings =
				await GetTimeAccountSettingsOfStaffAsync(staffWithWorkingDays.Keys.ToList(), cancellationToken);

			IDictionary<long, bool> result = new Dictionary<long, bool>();
			foreach (KeyValuePair<long, Date> kvp in staffWithWorkingDays)
			{
				// First throws if the loaded settings contain no entry for a requested staff id,
				// so every key must have stored settings.
				TimeAccountSettingsDto currentlyTimeAccountSettings =
					timeAccountSettings.First(dto => dto.StaffId == kvp.Key);

				result[kvp.Key] = currentlyTimeAccountSettings.IsTimeAccountAtDateOpened(kvp.Value);
			}

			return result;
		}

		public async Task<bool> IsTimeAccountOpenedInIntervalAsync(long staffId, ITimeFrame interval,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return await IsTimeAccountOpenedAtTimeRangeAsync(staffId, interval, cancellationToken);
		}

		/// <summary>
		/// Shared by the timestamp and interval checks; only interval.Start is tested against the
		/// closed time frame, so an interval that begins after the closed range counts as open even
		/// if it is long.
		/// </summary>
		private async Task<bool> IsTimeAccountOpenedAtTimeRangeAsync(long staffId, ITimeFrame interval,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			ITimeFrame timeFrameForClosedTimeAccountOfStaff =
				await GetTimeFrameForClosedTimeAccountsForStaffAsync(staffId, cancellationToken);
			if (timeFrameForClosedTimeAccountOfStaff == null)
			{
				return true;
			}

			// Example: closing date 31 January with no valid working day definition gives a closed
			// frame ending at 1 February 00:00, so a start of 31 January 23:00 is inside (closed)
			// and 1 February 08:00 is outside (open).
			bool hasInside = timeFrameForClosedTimeAccountOfStaff.HasInside(interval.Start);
			return !hasInside;
		}

		/// <summary>
		/// Builds the closed range as whole dates, from DateTime.MinValue up to and including the
		/// closing date.
		/// </summary>
		public async Task<IDateFrame> GetDateFrameForClosedTimeAccountOfStaffAsync(long staffId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			TimeAccountSettingsDto timeAccountSettings = await GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);
			// Without a closing date the frame is built from the start date alone.
			if (!timeAccountSettings.ClosingDate.HasValue)
			{
				return new DateFrame(new Date(DateTime.MinValue));
			}

			Date closingDateOrMinDate = timeAccountSettings.ClosingDate.Value;
			// Example: closing date 31 March gives the frame from DateTime.MinValue to 31 March,
			// so 31 March is closed and 1 April is not.
			return new DateFrame(new Date(DateTime.MinValue), closingDateOrMinDate);
		}

		public bool IsContractAssignedDuringClosedTimeAccount(long contractId)
		{
			return TimeAccountDataAccessor.IsContractAssignedDuringClosedTimeAccount(contractId);
		}

		public Date? GetLatestClosingDate()
		{
			return TimeAccountDataAccessor.GetLatestClosingDate();
		}

		/// <summary>
		/// Runs the settings of a single staff member through the shared builder and takes its only
		/// value, which is null when that staff member has no closing date.
		/// </summary>
		public async Task<ITimeFrame> GetTimeFrameForClosedTimeAccountsForStaffAsync(long staffId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			TimeAccountSettingsDto timeAccountSettings = await GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);

			IDictionary<long, ITimeFrame> timeFrameForClosedTimeAccountsForTimeAccountSettings =
				await GetTimeFrameForClosedTimeAccountsForTimeAccountSettingsAsync(timeAccountSettings.ToEnumerable(),
					cancellationToken);
			return timeFrameForClosedTimeAccountsForTimeAccountSettings.Values.First();
		}

		public async Task<IDictionary<long, ITimeFrame>> GetTimeFrameForClosedTimeAccountsForAllStaffAsync(
			CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<TimeAccountSettingsDto> timeAccountSettings =
				await GetTimeAccountSettingsOfAllStaffAsync(cancellationToken);

			IDictionary<long, ITimeFrame> result =
				await GetTimeFrameForClosedTimeAccountsForTimeAccountSettingsAsync(timeAccountSettings, cancellationToken);
			return result;
		}

		/// <summary>
		/// Builds one entry per settings object keyed by staff id; Dictionary.Add throws if two
		/// settings objects share a staff id.
		/// </summary>
		private async Task<IDictionary<long, ITimeFrame>> GetTimeFrameForClosedTimeAccountsForTimeAccountSettingsAsync(
			IEnumerable<TimeAccountSettingsDto> timeAccountSettings,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(timeAccountSettings);

			IDictionary<long, ITimeFrame> result = new Dictionary<long, ITimeFrame>();
			foreach (TimeAccountSettingsDto currentTimeAccountSettings in timeAccountSettings)
			{
				// Stays null for staff without a closing date, so callers get a null frame meaning
				// nothing is closed.
				ITimeFrame currentTimeFrame = null;
				if (currentTimeAccountSettings.ClosingDate.HasValue)
				{
					WorkingDayDefinitionDto workingDayDefinition = await ContractAnalysisCore.GetWorkingDayDefinitionAsync(
						currentTimeAccountSettings.StaffId, currentTimeAccountSettings.ClosingDate.Value, cancellationToken);
					DateTime closingDateForStaff;
					// A valid working day definition supplies the adjusted end of the closing day,
					// so a working day that runs past midnight stays closed until its real end.
					if (workingDayDefinition.IsValid)
					{
						closingDateForStaff = workingDayDefinition.AdjustedEndOfWorkingDay;
					}
					else
					{
						// Without a valid definition the frame ends at midnight that starts the
						// day after the closing date, so the whole closing day is covered.
						closingDateForStaff =
							ItensoDateUtils.AddDay(currentTimeAccountSettings.ClosingDate.Value).DateTime;
					}

					// The frame starts at DateTime.MinValue, so everything before its end counts
					// as closed, with the end marked as an open edge.
					currentTimeFrame = new TimeFrame(DateTime.MinValue, closingDateForStaff, IntervalEdge.Open);
				}

				result.Add(currentTimeAccountSettings.StaffId, currentTimeFrame);
			}

			return result;
		}

		/// <summary>
		/// Single throws unless exactly one overview comes back for the requested id.
		/// </summary>
		public async Task<TimeAccountOverviewDto> GetTimeAccountOverviewForSingleStaffAsync(long staffId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return (await GetTimeAccountOverviewForStaffAsync(staffId.ToEnumerable(), cancellationToken)).Single();
		}

		public async Task<IEnumerable<TimeAccountOverviewDto>> GetTimeAccountOverviewForAllStaffAsync(
			bool? staffActivity = true,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<long> allStaffIds =
				await StaffCore.GetIdsOfStaffAsync(staffActivity, cancellationToken);
			return await GetTimeAccountOverviewForStaffAsync(allStaffIds, cancellationToken);
		}

		public async Task<IEnumerable<TimeAccountOverviewDto>> GetTimeAccountOverviewForStaffOfStaffGroupAsync(
			long staffGroupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<long> staffIdsOfStaffGroup = await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
				staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
			return await GetTimeAccountOverviewForStaffAsync(staffIdsOfStaffGroup, cancellationToken);
		}

		/// <summary>
		/// Loads staff, settings and latest balances in three bulk calls and then joins them per id
		/// in the order of staffIds.
		/// </summary>
		private async Task<IEnumerable<TimeAccountOverviewDto>> GetTimeAccountOverviewForStaffAsync(
			IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<StaffDto> staff = await StaffCore.GetStaffAsync(staffIds, cancellationToken);

			IEnumerable<TimeAccountSettingsDto> timeAccountSettings =
				await GetTimeAccountSettingsOfStaffAsync(staffIds, cancellationToken);

			IEnumerable<TimeBalanceEntryDto> latestCalculatedTimeBalanceEntries =
				await TimeAccountBalanceCore.GetLatestCalculatedTimeBalanceEntryAsync(staffIds, cancellationToken);

			IList<TimeAccountOverviewDto> result = new List<TimeAccountOverviewDto>();
			foreach (long staffId in staffIds)
			{
				// Single throws if a requested id has no staff record or more than one, and the
				// same holds for settings on the next line.
				StaffDto currentStaff = staff.Single(x => x.Id == staffId);
				TimeAccountSettingsDto currentTimeAccountSettings = timeAccountSettings.Single(x => x.StaffId == staffId);
				TimeBalanceEntryDto currentLatestCalculatedTimeBalanceEntry =
					latestCalculatedTimeBalanceEntries.SingleOrDefault(x => x.StaffId == staffId);
				LastCalculatedBalanceOfTimeAccountDto lastCalculatedBalance = null;
				if (currentLatestCalculatedTimeBalanceEntry != null)
				{
					lastCalculatedBalance = new LastCalculatedBalanceOfTimeAccountDto
					{
						WorkingDay = currentLatestCalculatedTimeBalanceEntry.WorkingDay,
						Balance = currentLatestCalculatedTimeBalanceEntry.Balance
					};
				}

				TimeAccountOverviewDto currentTimeAccountOverview = new TimeAccountOverviewDto
				{
					Staff = currentStaff,
					ClosingDate = currentTimeAccountSettings.ClosingDate,
					LastCalculatedBalance = lastCalculatedBalance
				};
				result.Add(currentTimeAccountOverview);
			}

			return result;
		}

		/// <summary>
		/// Checks run in a fixed order and the first one that fails decides the reported state, so
		/// a date that is both too late and before the first contract is reported as too late.
		/// </summary>
		public async Task<CloseTimeAccountForDateStateType> GetCloseTimeAccountForDateStateAsync(long staffId, Date date,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			TimeAccountSettingsDto timeAccountSettings =
				await GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);
			// An account already closed at this date is reported before any other check, which
			// lets close calls treat it as success without writing.
			if (timeAccountSettings.IsTimeAccountAtDateClosed(date))
			{
				return CloseTimeAccountForDateStateType.TimeAccountIsAlreadyClosedAtDate;
			}

			// The maximal closing date is yesterday, so today and later dates are rejected.
			Date maximalClosingDate = GetMaximalClosingDate();
			if (date > maximalClosingDate)
			{
				return CloseTimeAccountForDateStateType.ClosingDateForTimeAccountIsTooLate;
			}

			// A staff member with no contract at all cannot be closed; a date before the first
			// contract assignment is rejected next.
			Date? firstDateWithAssignedContract =
				await ContractCore.GetFirstDateWithAssignedContractAsync(staffId, cancellationToken);
			if (!firstDateWithAssignedContract.HasValue)
			{
				return CloseTimeAccountForDateStateType.StaffNeverHasAnyAssignedContract;
			}

			if (date < firstDateWithAssignedContract.Value)
			{
				return CloseTimeAccountForDateStateType.ClosingDateForTimeAccountIsBeforeFirstContractAssignment;
			}

			// The closing date must already be calculated in the time balance, so accounts are
			// never closed over days without a calculated balance.
			bool isWorkingDayCalculated =
				await TimeAccountBalanceCore.IsWorkingDayCalculatedAsync(staffId, date, cancellationToken);
			if (!isWorkingDayCalculated)
			{
				return CloseTimeAccountForDateStateType.TimeAccountIsNotCalculatedAtClosingDate;
			}

			return CloseTimeAccountForDateStateType.IsClosable;
		}

		/// <summary>
		/// Never throws for a rejected state; the state is mapped to a result type, and only the
		/// IsClosable state leads to a write.
		/// </summary>
		public async Task<CloseTimeAccountResultDto> CloseTimeAccountOfSingleStaffForDateAsync(long staffId, Date date,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CloseTimeAccountForDateStateType state =
				await GetCloseTimeAccountForDateStateAsync(staffId, date, cancellationToken);

			bool isTimeAccountSuccessfullyClosed = true;
			// Write errors are logged and caught so bulk callers can continue with the next staff
			// member.
			if (state == CloseTimeAccountForDateStateType.IsClosable)
			{
				try
				{
					await TimeAccountDataAccessor.UpdateClosingDateOfTimeAccountOfStaffAsync(staffId, date,
						cancellationToken);
				}
				catch (Exception ex)
				{
					logger.Error($"time account of staff {staffId} cannot be closed on {date}", ex);
					isTimeAccountSuccessfullyClosed = false;
				}
			}

			// IsClosable and already closed both report Successful unless the write threw;
			// isTimeAccountSuccessfullyClosed only turns false on a failed write, and ResultType
			// carries why nothing was written.
			CloseTimeAccountForDateResultType resultType;
			switch (state)
			{
				case CloseTimeAccountForDateStateType.IsClosable:
				case CloseTimeAccountForDateStateType.TimeAccountIsAlreadyClosedAtDate:
					if (isTimeAccountSuccessfullyClosed)
					{
						resultType = CloseTimeAccountForDateResultType.Successful;
					}
					else
					{
						resultType = CloseTimeAccountForDateResultType.InternalError;
					}

					break;
				case CloseTimeAccountForDateStateType.ClosingDateForTimeAccountIsTooLate:
					resultType = CloseTimeAccountForDateResultType.ClosingDateForTimeAccountIsTooLate;
					break;
				case CloseTimeAccountForDateStateType.StaffNeverHasAnyAssignedContract:
					resultType = CloseTimeAccountForDateResultType.StaffNeverHasAnyAssignedContract;
					break;
				case CloseTimeAccountForDateStateType.ClosingDateForTimeAccountIsBeforeFirstContractAssignment:
					resultType = CloseTimeAccountForDateResultType.ClosingDateForTimeAccountIsBeforeFirstContractAssignment;
					break;
				case CloseTimeAccountForDateStateType.TimeAccountIsNotCalculatedAtClosingDate:
					resultType = CloseTimeAccountForDateResultType.TimeAccountIsNotCalculatedAtClosingDate;
					break;
				// A state value added to the enum without a mapping here ends in
				// NotSupportedException.
				default:
					throw new NotSupportedException();
			}

			return new CloseTimeAccountResultDto()
			{
				StaffId = staffId,
				WasSuccessful = isTimeAccountSuccessfullyClosed,
				ResultType = resultType
			};
		}

		/// <summary>
		/// Reuses the several-staff path with a one-element list and Single to unwrap its result.
		/// </summary>
		public async Task<CloseTimeAccountResultDto> CloseTimeAccountOfSingleStaffForCalculationMonthAsync(long staffId,
			CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(calculationMonth);

			return (await CloseTimeAccountOfSeveralStaffGroupForDateAsync(staffId.ToEnumerable(), calculationMonth,
				cancellationToken)).Single();
		}

		/// <summary>
		/// All staff are closed inside one ReadCommitted transaction; per-staff write errors are
		/// caught below it and become InternalError results instead of aborting the loop.
		/// </summary>
		public async Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfAllStaffForDateAsync(Date date,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
				.ExecuteWithTransactionAsync(async () =>
				{
					IList<CloseTimeAccountResultDto> results = new List<CloseTimeAccountResultDto>();

					// Passing true asks the staff core for ids of active staff, as in the other
					// all-staff and group methods.
					IList<long> staffIds =
						await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
					foreach (long currentStaffId in staffIds)
					{
						CloseTimeAccountResultDto currentResult = await CloseTimeAccountOfSingleStaffForDateAsync(
							currentStaffId, date, cancellationToken);
						results.Add(currentResult);
					}

					return results;
				});
		}

		/// <summary>
		/// Unlike the date-based variant, this path is not wrapped in a transaction.
		/// </summary>
		public async Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfAllStaffForCalculationMonthAsync(
			CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<long> staffIds =
				await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
			return await CloseTimeAccountOfSeveralStaffGroupForDateAsync(staffIds, calculationMonth, cancellationToken);
		}

		public async Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfStaffOfStaffGroupForDateAsync(
			long staffGroupId, Date date, CancellationToken cancellationToken = default(CancellationToken))
		{
			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
				.ExecuteWithTransactionAsync(async () =>
				{
					// Group membership is taken as of today, not as of the closing date.
					IEnumerable<long> staffIdsOfStaffGroup =
						await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
							staffGroupId, ItensoDateUtils.Now, true, cancellationToken);

					IList<CloseTimeAccountResultDto> results = new List<CloseTimeAccountResultDto>();
					foreach (long currentStaffId in staffIdsOfStaffGroup)
					{
						CloseTimeAccountResultDto currentResult = await CloseTimeAccountOfSingleStaffForDateAsync(
							currentStaffId, date, cancellationToken);
						results.Add(currentResult);
					}

					return results;
				});
		}

		public async Task<IEnumerable<CloseTimeAccountResultDto>>
			CloseTimeAccountOfStaffOfStaffGroupForCalculationMonthAsync(long staffGroupId, CalculationMonthDto calculationMonth,
				CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<long> staffIdsOfStaffGroup =
				await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
					staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
			return await CloseTimeAccountOfSeveralStaffGroupForDateAsync(staffIdsOfStaffGroup, calculationMonth,
				cancellationToken);
		}

		/// <summary>
		/// Each staff member is closed at the last day of that staff member's own definition of the
		/// month, so closing dates can differ between staff for the same calculation month.
		/// </summary>
		private async Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfSeveralStaffGroupForDateAsync(
			IEnumerable<long> staffIds, CalculationMonthDto calculationMonth,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(calculationMonth);

			IDictionary<long, MonthDefinitionDto> monthDefinitionsOfStaff =
				await ContractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth, staffIds, cancellationToken);
			IDictionary<long, Date> closingDatesOfStaff =
				monthDefinitionsOfStaff.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.LastDayOfMonth);

			IList<CloseTimeAccountResultDto> closeTimeAccountResults = new List<CloseTimeAccountResultDto>();
			foreach (long staffId in staffIds)
			{
				// The indexer throws if the contract analysis returned no month definition for a
				// staff id.
				Date closingDate = closingDatesOfStaff[staffId];
				CloseTimeAccountResultDto currentResult =
					await CloseTimeAccountOfSingleStaffForDateAsync(staffId, closingDate, cancellationToken);
				closeTimeAccountResults.Add(currentResult);
			}

			return closeTimeAccountResults;
		}

		/// <summary>
		/// Automatic close of accounts for months that lie a configured number of months in the
		/// past; each staff member is handled on its own and failures are gathered and reported
		/// together at the end instead of being thrown.
		/// </summary>
		public async Task CloseTimeAccountAfterCompletedEvaluationMonthsAsync(IEnumerable<long> staffIds,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			int amountOfCompletedMonthsForAutoCloseOfTimeAccounts =
				await ConfigurationCoreBase.GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(cancellationToken);
			// Zero or a negative number disables automatic closing.
			if (amountOfCompletedMonthsForAutoCloseOfTimeAccounts <= 0)
			{
				return;
			}

			logger.Info($"try to close time account after completed evaluation months (amount of staff = {staffIds.Count()}, " +
			            $"amount of completed evaluation months = {amountOfCompletedMonthsForAutoCloseOfTimeAccounts})");

			// Taken once before the loop, so an opening made while this loop runs is not seen
			// until the next call.
			IEnumerable<long> staffWithManuallyOpenedTimeAccount = GetStaffWithManuallyOpenedTimeAccount();

			// Reads the latest calculated working day for all staff, not only the given ones.
			IDictionary<long, Date?> lastCalculatedWorkingDaysOfAllStaff =
				await TimeAccountBalanceCore.GetLatestCalculatedWorkingDaysAsync(cancellationToken);

			IEnumerable<TimeAccountSettingsDto> timeAccountSettingsOfStaff =
				await GetTimeAccountSettingsOfStaffAsync(staffIds, cancellationToken);

			IDictionary<long, Exception> staffWithExceptionsDuringClosing = new Dictionary<long, Exception>();
			IDictionary<long, Date> closingDatesOfStaff = new Dictionary<long, Date>();
			foreach (long staffId in staffIds)
			{
				// A staff member opened by hand today is left open until the day changes, so a
				// manual opening is not undone by an automatic close on the same day.
				if (staffWithManuallyOpenedTimeAccount.Contains(staffId))
				{
					logger.Info($"time account of staff with id {staffId} was manually opened today, " +
					            "skip closing of time account of staff after completed evaluation months");
					continue;
				}

				// The month is derived per staff member because each one can have a different
				// month definition.
				MonthDefinitionDto monthDefinition = await GetRelevantMonthDefinitionForAutoClosingOfTimeAccountAsync(
					amountOfCompletedMonthsForAutoCloseOfTimeAccounts, staffId, cancellationToken);

				Date closingDateToSet = monthDefinition.LastDayOfMonth;
				Date? closingDateOfTimeAccountOfStaffOrNull = timeAccountSettingsOfStaff
					.First(x => x.StaffId == staffId).ClosingDate;
				// An existing closing date on or after the target date is never moved backwards.
				if (closingDateOfTimeAccountOfStaffOrNull.HasValue &&
				    closingDateOfTimeAccountOfStaffOrNull.Value >= closingDateToSet)
				{
					continue;
				}

				// The indexer throws if a staff id has no entry. A staff member whose balance is
				// not calculated up to the target date is skipped silently; a null value lets the
				// staff member through, where the state check then reports it.
				Date? lastCalculatedWorkingDayOfStaffOrNull = lastCalculatedWorkingDaysOfAllStaff[staffId];
				if (lastCalculatedWorkingDayOfStaffOrNull.HasValue &&
				    lastCalculatedWorkingDayOfStaffOrNull.Value < closingDateToSet)
				{
					continue;
				}

				// Recorded before the state check, so the closing date is known for every staff
				// member that can appear in the error handling.
				closingDatesOfStaff.Add(staffId, closingDateToSet);

				CloseTimeAccountForDateStateType state =
					await GetCloseTimeAccountForDateStateAsync(staffId, closingDateToSet, cancellationToken);
				// A non-closable state is turned into an exception object so that it goes through
				// the same reporting as write failures.
				if (state != CloseTimeAccountForDateStateType.IsClosable)
				{
					Exception exceptionForState = GetExceptionForCloseTimeAccountForDateStateType(state, closingDateToSet);
					staffWithExceptionsDuringClosing.Add(staffId, exceptionForState);
					continue;
				}

				// A write failure is kept per staff member instead of stopping the loop.
				try
				{
					await TimeAccountDataAccessor.UpdateClosingDateOfTimeAccountOfStaffAsync(staffId, closingDateToSet,
						cancellationToken);
				}
				catch (Exception ex)
				{
					staffWithExceptionsDuringClosing.Add(staffId, ex);
				}
			}

			await HandleExceptionsAfterCloseTimeAccountAfterCompletedEvaluationMonthsAsync(staffWithExceptionsDuringClosing,
				closingDatesOfStaff, cancellationToken);
		}

		/// <summary>
		/// Maps each rejected state to its exception; the two states that allow closing map to
		/// null.
		/// </summary>
		private Exception GetExceptionForCloseTimeAccountForDateStateType(CloseTimeAccountForDateStateType state, Date date)
		{
			switch (state)
			{
				case CloseTimeAccountForDateStateType.IsClosable:
				case CloseTimeAccountForDateStateType.TimeAccountIsAlreadyClosedAtDate:
					return null;
				case CloseTimeAccountForDateStateType.ClosingDateForTimeAccountIsTooLate:
					return new ClosingDateForTimeAccountIsTooLateException(date);
				case CloseTimeAccountForDateStateType.StaffNeverHasAnyAssignedContract:
					return new StaffNeverHasAnyAssignedContractException();
				case CloseTimeAccountForDateStateType.ClosingDateForTimeAccountIsBeforeFirstContractAssignment:
					return new ClosingDateForTimeAccountIsBeforeFirstContractAssignmentException();
				case CloseTimeAccountForDateStateType.TimeAccountIsNotCalculatedAtClosingDate:
					return new TimeAccountIsNotCalculatedAtClosingDateException(date);
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Splits the gathered exceptions into configuration problems and internal errors, logs
		/// counts and writes at most one error history entry for each group.
		/// </summary>
		private async Task HandleExceptionsAfterCloseTimeAccountAfterCompletedEvaluationMonthsAsync(
			IDictionary<long, Exception> staffWithExceptionsDuringClosing,
			IDictionary<long, Date> closingDatesOfStaff, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(new object[] {staffWithExceptionsDuringClosing, closingDatesOfStaff});

			// Missing contracts and dates before the first contract are treated as legitimate and
			// are left out of both groups.
			IEnumerable<KeyValuePair<long, Exception>> staffWithExceptions = staffWithExceptionsDuringClosing.Where(kvp =>
					!(kvp.Value is StaffNeverHasAnyAssignedContractException) &&
					!(kvp.Value is ClosingDateForTimeAccountIsBeforeFirstContractAssignmentException))
				.ToList();
			
			// An uncalculated closing date counts as a configuration problem; every other
			// remaining exception, including too late dates and write failures, counts as an
			// internal error.
			IEnumerable<long> staffWithExceptionDueToFaultyConfiguration = staffWithExceptions
				.Where(kvp => kvp.Value is TimeAccountIsNotCalculatedAtClosingDateException)
				.Select(kvp => kvp.Key).ToList();
			IEnumerable<long> staffWithExceptionDueToInternalErrors = staffWithExceptions
				.Where(kvp => !(kvp.Value is TimeAccountIsNotCalculatedAtClosingDateException))
				.Select(kvp => kvp.Key).ToList();

			// Example: 10 staff reached a closing date and 3 had exceptions, one of them a missing
			// contract; 2 remain, so the log reports 8.
			int amountOfSuccessfullyClosedTimeAccountsOrLegitimateExceptions =
				closingDatesOfStaff.Count - staffWithExceptions.Count();
			logger.Info($"time account of {amountOfSuccessfullyClosedTimeAccountsOrLegitimateExceptions} staff was " +
			            "closed successfully or cannot be closed because of proper reasons");

			if (staffWithExceptionDueToFaultyConfiguration.Any())
			{
				logger.Info(
					$"{staffWithExceptionDueToFaultyConfiguration.Count()} time accounts could not be closed " +
					"because of faulty configurations");

				// One entry covers many staff, so it carries the latest of their closing dates;
				// for 31 January and 28 February it is 28 February.
				Date closingDate = closingDatesOfStaff
					.Where(kvp => staffWithExceptionDueToFaultyConfiguration.Contains(kvp.Key)).Select(kvp => kvp.Value)
					.Max();

				await ErrorHistoryCore.CreateCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(
					new CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto
					{
						Timestamp = DateTime.Now,
						Staff = (await StaffCore.GetStaffAsync(staffWithExceptionDueToFaultyConfiguration,
								cancellationToken))
							.Select(staffDto => new BasicStaffDto(staffDto)).ToList(),
						ClosingDate = closingDate
					}, cancellationToken);
			}

			if (staffWithExceptionDueToInternalErrors.Any())
			{
				logger.Info(
					$"{staffWithExceptionDueToInternalErrors.Count()} time accounts could not be closed because of internal " +
					"errors");

				Date closingDate = closingDatesOfStaff
					.Where(kvp => staffWithExceptionDueToInternalErrors.Contains(kvp.Key)).Select(kvp => kvp.Value).Max();

				await ErrorHistoryCore.CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(
					new CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto
					{
						Timestamp = DateTime.Now,
						Staff = (await StaffCore.GetStaffAsync(staffWithExceptionDueToInternalErrors,
								cancellationToken))
							.Select(staffDto => new BasicStaffDto(staffDto)).ToList(),
						ClosingDate = closingDate
					}, cancellationToken);

				// Each internal error is also logged with its exception, since the history entry
				// keeps only staff and a date.
				foreach (long staffId in staffWithExceptionDueToInternalErrors)
				{
					Date currentClosingDate = closingDatesOfStaff[staffId];
					Exception currentException = staffWithExceptionsDuringClosing[staffId];
					logger.Error($"could not close time account until {currentClosingDate} for staff with id {staffId}",
						currentException);
				}
			}
		}

		/// <summary>
		/// Starts from the month that contains today for this staff member and steps back the
		/// configured number of months. Example: today in May with a setting of 2 gives March, and
		/// the closing date becomes 31 March.
		/// </summary>
		private async Task<MonthDefinitionDto> GetRelevantMonthDefinitionForAutoClosingOfTimeAccountAsync(
			int amountOfCompletedMonthsForAutoCloseOfTimeAccounts, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			Month currentMonth =
				(await ContractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(ItensoDateUtils.Now, staffId,
					cancellationToken)).ToMonth();
			for (int i = 0; i < amountOfCompletedMonthsForAutoCloseOfTimeAccounts; i++)
			{
				currentMonth = currentMonth.GetPreviousMonth();
			}

			// The target month is then looked up again as a calendar month for the staff member.
			return await ContractAnalysisCore.GetMonthDefinitionAsync(new CalculationMonthDto(currentMonth,
				MonthType.CalendarMonth), staffId, cancellationToken);
		}

		/// <summary>
		/// Opening from a date sets the closing date to the day before it; nothing is written when
		/// the account is already open at that date or the derived closing date is not before
		/// yesterday.
		/// </summary>
		public async Task<OpenTimeAccountResultDto> OpenTimeAccountOfSingleStaffForDateAsync(long staffId, Date date,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			// Example: opening on 1 April gives a closing date of 31 March.
			Date? openingAsClosingDate = ConvertOpeningToClosingDate(date);

			TimeAccountSettingsDto timeAccountSettings =
				await GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);

			// Dates more than two years back are rejected with an exception rather than a result
			// type.
			if (date < GetEarliestOpeningDate())
			{
				throw new OpeningDateForTimeAccountIsTooEarlyException();
			}

			bool isSettingNecessary;
			// Compared as nullable dates; the write happens only when the derived closing date
			// lies before yesterday and the account is currently closed at the opening date.
			if (openingAsClosingDate < GetMaximalClosingDate() &&
			    timeAccountSettings.IsTimeAccountAtDateClosed(date))
			{
				isSettingNecessary = true;

				Date? firstDateWithAssignedContract =
					await ContractCore.GetFirstDateWithAssignedContractAsync(staffId, cancellationToken);
				// When there is no contract or the first contract starts on or after the derived
				// closing date, nothing earlier is worth keeping closed, so the closing date is
				// cleared to null.
				if (!firstDateWithAssignedContract.HasValue || firstDateWithAssignedContract >= openingAsClosingDate)
				{
					openingAsClosingDate = null;
				}
			}
			else
			{
				isSettingNecessary = false;
			}

			Exception exceptionDuringClosingTimeAccount = null;
			if (isSettingNecessary)
			{
				try
				{
					// May write null, which removes the closing date entirely.
					await TimeAccountDataAccessor.UpdateClosingDateOfTimeAccountOfStaffAsync(staffId, openingAsClosingDate,
						cancellationToken);

					// Recorded only after a successful write, so the automatic close of the same
					// day skips this staff member.
					AddStaffToStaffWithManuallyOpenedTimeAccount(staffId);
				}
				catch (Exception ex)
				{
					logger.Error($"cannot open time account of staff {staffId}", ex);
					exceptionDuringClosingTimeAccount = ex;
				}
			}

			// Also Successful when no write was needed, because the account is already open at
			// that date.
			OpenTimeAccountForDateResultType resultType = exceptionDuringClosingTimeAccount == null
				? OpenTimeAccountForDateResultType.Successful
				: OpenTimeAccountForDateResultType.InternalError;
			return new OpenTimeAccountResultDto()
			{
				StaffId = staffId,
				ResultType = resultType
			};
		}

		public async Task<OpenTimeAccountResultDto> OpenTimeAccountOfSingleStaffForCalculationMonthAsync(long staffId,
			CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default(CancellationToken))
		{
			return (await OpenTimeAccountOfSeveralStaffForCalculationMonthAsync(staffId.ToEnumerable(), calculationMonth,
				cancellationToken)).Single();
		}

		/// <summary>
		/// All staff are opened inside one ReadCommitted transaction; per-staff write errors become
		/// InternalError results.
		/// </summary>
		public async Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfAllStaffForDateAsync(Date date,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
				.ExecuteWithTransactionAsync(async () =>
				{
					IList<OpenTimeAccountResultDto> results = new List<OpenTimeAccountResultDto>();

					IList<long> staffIds =
						await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
					foreach (long currentStaffId in staffIds)
					{
						OpenTimeAccountResultDto currentResult = await OpenTimeAccountOfSingleStaffForDateAsync(
							currentStaffId, date, cancellationToken);
						results.Add(currentResult);
					}

					return results;
				});
		}

		public async Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfAllStaffForCalculationMonthAsync(
			CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<long> staffIds =
				await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
			return await OpenTimeAccountOfSeveralStaffForCalculationMonthAsync(staffIds, calculationMonth,
				cancellationToken);
		}

		public async Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfStaffOfStaffGroupForDateAsync(
			long staffGroupId, Date date, CancellationToken cancellationToken = default(CancellationToken))
		{
			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
				.ExecuteWithTransactionAsync(async () =>
				{
					IEnumerable<long> staffIdsOfStaffGroup =
						await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
							staffGroupId, ItensoDateUtils.Now, true, cancellationToken);

					IList<OpenTimeAccountResultDto> results = new List<OpenTimeAccountResultDto>();
					foreach (long currentStaffId in staffIdsOfStaffGroup)
					{
						OpenTimeAccountResultDto currentResult = await OpenTimeAccountOfSingleStaffForDateAsync(
							currentStaffId, date, cancellationToken);
						results.Add(currentResult);
					}

					return results;
				});
		}

		public async Task<IEnumerable<OpenTimeAccountResultDto>>
			OpenTimeAccountOfStaffOfStaffGroupForCalculationMonthAsync(long staffGroupId,
				CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<long> staffIdsOfStaffGroup =
				await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
					staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
			return await OpenTimeAccountOfSeveralStaffForCalculationMonthAsync(staffIdsOfStaffGroup, calculationMonth,
				cancellationToken);
		}

		/// <summary>
		/// Despite the parameter name, the argument is the opening date; the result is the day
		/// before it.
		/// </summary>
		private static Date ConvertOpeningToClosingDate(Date closingDate)
		{
			Date openingDateAsClosingDate = closingDate.DateTime.AddDays(-1).ToItensoDate();
			return openingDateAsClosingDate;
		}

		/// <summary>
		/// Opens each staff member at the first day of that staff member's own month definition,
		/// which the single-staff method turns into a closing date one day earlier.
		/// </summary>
		private async Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfSeveralStaffForCalculationMonthAsync(
			IEnumerable<long> staffIds, CalculationMonthDto calculationMonth,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(new object[] {staffIds, calculationMonth});

			IDictionary<long, MonthDefinitionDto> monthDefinitionsOfStaff =
				await ContractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth, staffIds, cancellationToken);
			IDictionary<long, Date> openingDatesOfStaff =
				monthDefinitionsOfStaff.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.FirstDayOfMonth);

			IList<OpenTimeAccountResultDto> openTimeAccountResults = new List<OpenTimeAccountResultDto>();
			foreach (long staffId in staffIds)
			{
				// The indexer throws if no month definition came back for a staff id.
				Date openingDate = openingDatesOfStaff[staffId];
				OpenTimeAccountResultDto currentResult =
					await OpenTimeAccountOfSingleStaffForDateAsync(staffId, openingDate, cancellationToken);
				openTimeAccountResults.Add(currentResult);
			}

			return openTimeAccountResults;
		}

		/// <summary>
		/// Two years before today, keeping the same month and day. On 29 February this gives 28
		/// February when that year is not a leap year.
		/// </summary>
		private Date GetEarliestOpeningDate()
		{
			Date today = ItensoDateUtils.Now;
			return today.DateTime.AddYears(-2).ToItensoDate();
		}

		#endregion

		#region Additional Logic

		/// <summary>
		/// Merges the per-staff results into one DTO, giving one reason for each staff member whose
		/// closed range overlaps the interval.
		/// </summary>
		public async Task<ObjectManipulabilityDto> GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
			IDateFrame interval, IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(new object[] {interval, staffIds});

			ObjectManipulabilityDto objectManipulability = new ObjectManipulabilityDto();
			foreach (long staffId in staffIds)
			{
				objectManipulability.Import(
					await GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(interval, staffId, cancellationToken));
			}

			return objectManipulability;
		}

		public async Task<ObjectManipulabilityDto> GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
			IDateFrame interval, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(new object[] {interval});

			// The closed frame runs from DateTime.MinValue to the closing date, so any overlap
			// means part of the interval lies in the closed range.
			IDateFrame dateFrameForClosedTimeAccountOfStaff =
				await GetDateFrameForClosedTimeAccountOfStaffAsync(staffId, cancellationToken);

			bool isTimeAccountClosedDuringDateQuestion = dateFrameForClosedTimeAccountOfStaff.OverlapsWith(interval);
			ObjectManipulabilityDto objectManipulability = new ObjectManipulabilityDto();
			if (isTimeAccountClosedDuringDateQuestion)
			{
				// The last date of the closed frame is the closing date shown to the user.
				Date closingDate = dateFrameForClosedTimeAccountOfStaff.LastDate;
				StaffDto staff = await StaffCore.GetStaffAsync(staffId, cancellationToken);
				objectManipulability.AddReason(new TimeAccountOfStaffIsClosedManipulabilityReasonDto
				{
					Staff = staff,
					ClosingDate = closingDate
				});
			}

			return objectManipulability;
		}

		/// <summary>
		/// Checks one date per staff member and adds a reason for each staff member whose account
		/// is closed at that date.
		/// </summary>
		public async Task<ObjectManipulabilityDto> GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
			IDictionary<long, Date> allStaffWithDateToCheck, CancellationToken cancellationToken = default(CancellationToken))
		{
			ObjectManipulabilityDto result = new ObjectManipulabilityDto();

			IDictionary<long, bool> timeAccountOpenedAtWorkingDayForStaff =
				await AreTimeAccountOpenedAtWorkingDayForStaffAsync(allStaffWithDateToCheck, cancellationToken);
			IEnumerable<long> staffWithClosedTimeAccount = timeAccountOpenedAtWorkingDayForStaff
				.Where(kvp => !kvp.Value)
				.Select(kvp => kvp.Key).ToList();
			if (staffWithClosedTimeAccount.Any())
			{
				// Settings are read a second time, only for the closed staff, to obtain their
				// closing dates.
				IEnumerable<TimeAccountSettingsDto> timeAccountSettingsOfStaffWithClosedTimeAccount =
					await GetTimeAccountSettingsOfStaffAsync(staffWithClosedTimeAccount, cancellationToken);

				foreach (TimeAccountSettingsDto currentTimeAccountSettingsOfStaffWithClosedTimeAccount in
					timeAccountSettingsOfStaffWithClosedTimeAccount)
				{
					result.AddReason(new TimeAccountOfStaffIsClosedManipulabilityReasonDto
					{
						ClosingDate = currentTimeAccountSettingsOfStaffWithClosedTimeAccount.ClosingDate.GetValueOrDefault(),
						Staff = await StaffCore.GetStaffAsync(
							currentTimeAccountSettingsOfStaffWithClosedTimeAccount.StaffId, cancellationToken)
					});
				}
			}

			return result;
		}

		/// <summary>
		/// Yesterday relative to now; example: on 10 March it returns 9 March, so closing at 10
		/// March is too late.
		/// </summary>
		private Date GetMaximalClosingDate()
		{
			return ItensoDateUtils.ReduceDay(ItensoDateUtils.Now, 1);
		}

		/// <summary>
		/// Always ends in an exception; it loads the staff record and settings only to fill in the
		/// closing date and the staff member's name and number.
		/// </summary>
		private async Task ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(long staffId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			StaffDto staff = await StaffCore.GetStaffAsync(staffId, cancellationToken);
			TimeAccountSettingsDto timeAccountSettings = await GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);

			throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(
				timeAccountSettings.ClosingDate.GetValueOrDefault(), staff.Forename, staff.Surname,
				staff.StaffNumber);
		}

		/// <summary>
		/// Today is read before the lock and used both to test the stored day and to start a new
		/// set.
		/// </summary>
		private static void AddStaffToStaffWithManuallyOpenedTimeAccount(long staffId)
		{
			Date today = ItensoDateUtils.Now;
			lock (staffIdsWithManuallyOpenedTimeAccountWithDateLocker)
			{
				// A missing set or one from an earlier day is replaced, so ids from yesterday
				// never carry over into today.
				if (staffIdsWithManuallyOpenedTimeAccountWithDate == null ||
				    staffIdsWithManuallyOpenedTimeAccountWithDate.Date != today)
				{
					staffIdsWithManuallyOpenedTimeAccountWithDate = new StaffIdsWithManuallyOpenedTimeAccountWithDate(today);
				}

				staffIdsWithManuallyOpenedTimeAccountWithDate.AddStaff(staffId);
			}
		}

		/// <summary>
		/// Drops a set that belongs to an earlier day, so a staff member opened yesterday is no
		/// longer skipped today.
		/// </summary>
		private static IEnumerable<long> GetStaffWithManuallyOpenedTimeAccount()
		{
			lock (staffIdsWithManuallyOpenedTimeAccountWithDateLocker)
			{
				Date today = ItensoDateUtils.Now;
				if (staffIdsWithManuallyOpenedTimeAccountWithDate != null &&
				    staffIdsWithManuallyOpenedTimeAccountWithDate.Date != today)
				{
					staffIdsWithManuallyOpenedTimeAccountWithDate = null;
				}

				// Returns an empty sequence when no staff were opened today; the returned ids are
				// a copy taken inside the lock.
				IEnumerable<long> result =
					staffIdsWithManuallyOpenedTimeAccountWithDate?.StaffIds ?? Enumerable.Empty<long>();
				return result;
			}
		}

		#endregion
	}
}
