/*
 * Builds a monthly time account overview for each staff member. The three public entry points
 * collect staff ids for one staff member, all staff, or one staff group. Each passes them to
 * GenerateTimeAccountListForStaffAsync, which loads balance entries, calculated-day bounds, staff
 * records and corrections in bulk for all ids. It then loops over the returned staff to sum the
 * month's entries, work out opening and closing balances and their difference, filter corrections
 * to the month, and set a validity flag. The staff and staff group services are held lazily, so
 * each is only created when a path first uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using DateInterval = IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using System.Threading.Tasks;
using System.Threading;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebException.Contract;
using IXSALIA.TMWeb.TMWebModel.TimeAccount.TimeAccountList;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCore {
  public class TimeAccountListCore : ITimeAccountListCore {

    private readonly ITimeAccountBalanceCore timeBalanceCore;
    private readonly IContractAnalysisCore contractAnalysisCore;
    private readonly ITimeAccountCorrectionCore timeAccountCorrectionCore;
    private readonly ICalculatedTimeAccountCorrectionCore calculatedTimeAccountCorrectionCore;
    /// <summary>
    /// Read only through StaffCore and StaffGroupCoreBase below. Every path reaches StaffCore in
    /// GenerateTimeAccountListForStaffAsync, but only the staff group entry point touches the group
    /// service.
    /// </summary>
    private readonly Lazy<IStaffCore> lazyStaffCore;
    private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;

    private IStaffCore StaffCore => lazyStaffCore.Value;
    private IStaffGroupCoreBase StaffGroupCoreBase => lazyStaffGroupCoreBase.Value;

    public TimeAccountListCore (ITimeAccountBalanceCore timeBalanceCore,
      IContractAnalysisCore contractAnalysisCore,
      ITimeAccountCorrectionCore timeAccountCorrectionCore,
      ICalculatedTimeAccountCorrectionCore calculatedTimeAccountCorrectionCore,
      Lazy<IStaffCore> lazyStaffCore,
      Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase) {
      this.timeBalanceCore = timeBalanceCore;
      this.contractAnalysisCore = contractAnalysisCore;
      this.timeAccountCorrectionCore = timeAccountCorrectionCore;
      this.calculatedTimeAccountCorrectionCore = calculatedTimeAccountCorrectionCore;
      this.lazyStaffCore = lazyStaffCore;
      this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
    }

    public async Task<TimeAccountCourseOfStaffForMonthDto> GenerateTimeAccountListForSingleStaffAsync(CalculationMonthDto month, long staffId, CancellationToken cancellationToken = default) {
      CheckUtils.EnsureNotNull(month);
      // Single throws unless exactly one course comes back. That happens, for example, if
      // GetStaffAsync returns no staff record for the id, because the result holds one course per
      // returned staff record, not per requested id.
      return (await GenerateTimeAccountListForStaffAsync(month, staffId.ToEnumerable(), cancellationToken)).Single();
    }

    public async Task<IList<TimeAccountCourseOfStaffForMonthDto>> GenerateTimeAccountListForAllStaffAsync(CalculationMonthDto month, CancellationToken cancellationToken = default) {
      CheckUtils.EnsureNotNull(month);
      IEnumerable<long> staffIds = await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
      return await GenerateTimeAccountListForStaffAsync(month, staffIds, cancellationToken);
    }

    public virtual async Task<IList<TimeAccountCourseOfStaffForMonthDto>> GenerateTimeAccountListForStaffOfStaffGroupAsync(CalculationMonthDto month, long staffGroupId, CancellationToken cancellationToken = default) {
      CheckUtils.EnsureNotNull(month);
      // Group membership is resolved for today's date, not for the requested month. For a past
      // month, the staff assigned to the group now decide who is listed.
      IEnumerable<long> staffIds = await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.ToItensoDate(DateTime.Now), true, cancellationToken);
      return await GenerateTimeAccountListForStaffAsync(month, staffIds, cancellationToken);
    }

    /// <summary>
    /// Builds one course per StaffDto returned by GetStaffAsync, in that order. The lookups before
    /// the loop run once for all ids, so the loop only filters their results by staff id.
    /// </summary>
    protected async Task<IList<TimeAccountCourseOfStaffForMonthDto>> GenerateTimeAccountListForStaffAsync(CalculationMonthDto month, IEnumerable<long> staffIds, CancellationToken cancellationToken = default) {
      CheckUtils.EnsureNotNull(month, staffIds);

      DateInterval.IDateFrame maximalIntervalOfCalculationMonth = month.GetMaximalDateRange();
      // The supported-limits check runs on the month's own range, before it is widened by a day
      // below.
      SupportedLimits.CheckIsEvaluationTimeFrameSupported(maximalIntervalOfCalculationMonth.ToTimeFrame());
      // Due to some rate samples (e.g. "standby bonus" from public sector) require to be picked up one day before month start to calculate the time balance correctly,
      // the first day will reduced by one day. This day is just relevant for the calculation of the time balance and therefore will be removed after it.
      maximalIntervalOfCalculationMonth = new DateInterval.DateFrame(maximalIntervalOfCalculationMonth.FirstDate.AddDays(-1), maximalIntervalOfCalculationMonth.LastDate);

      // Entries cover the widened interval, so the day before the month is available to
      // GetBalanceBeforeMonth even though the sums below skip it.
      IEnumerable<TimeBalanceEntryDto> timeBalanceEntries = await timeBalanceCore.GetTimeBalanceEntriesForWorkingDaysAsync(maximalIntervalOfCalculationMonth, staffIds, cancellationToken);
      IEnumerable<EarliestAndLatestCalculatedWorkingDayDto> earliestAndLatestCalculatedWorkingDayOfStaff = await timeBalanceCore.GetEarliestAndLatestCalculatedWorkingDayAsync(staffIds, cancellationToken);

      IEnumerable<StaffDto> staffAsDtos = await StaffCore.GetStaffAsync(staffIds, cancellationToken);
      // Manual and auto corrections are fetched for the widened interval and narrowed per staff
      // with IsDateInside later. Calculated holiday and premium corrections are fetched per
      // calculation month range instead.
      TimeAccountCorrectionsDto timeAccountCorrections = timeAccountCorrectionCore.GetTimeAccountCorrections(staffIds, maximalIntervalOfCalculationMonth);
      IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto> calculatedTimeAccountCorrections = await calculatedTimeAccountCorrectionCore.GetCalculatedTimeAccountCorrectionsAsync(staffIds, month.ToCalculationMonthRange(), false, cancellationToken);

      IList<TimeAccountCourseOfStaffForMonthDto> timeAccountCourses = new List<TimeAccountCourseOfStaffForMonthDto>();
      // Taken once, so every staff member in this call is checked for validity against the same
      // date.
      Itenso.TimePeriod.Date currentDate = DateTime.Now.ToItensoDate();
      foreach (StaffDto singleStaffAsDto in staffAsDtos) {
        var timeAccountCourseOfStaff = new TimeAccountCourseOfStaffForMonthDto();

        MonthDefinitionDto monthDefinition = await contractAnalysisCore.GetMonthDefinitionAsync(month, singleStaffAsDto.Id, cancellationToken);

        // Single throws if the calculated-day bounds have no entry, or more than one, for this
        // staff member.
        EarliestAndLatestCalculatedWorkingDayDto earliestAndLatestCalculatedWorkingDay = earliestAndLatestCalculatedWorkingDayOfStaff.Single(x => x.StaffId == singleStaffAsDto.Id);

        // The dates come from this staff member's month definition, so the extra day before the
        // month is left out of the sums and the validity count.
        IList<Itenso.TimePeriod.Date> relevantWorkingDaysOfStaffInMonth = monthDefinition.ToMonth().GetDates().ToList();
        // This is a deferred query. It is evaluated again by each Sum, by Count, and inside
        // GetBalanceAfterMonthAsync.
        IEnumerable<TimeBalanceEntryDto> relevantTimeBalanceEntriesOfStaff = timeBalanceEntries.Where(x => x.StaffId == singleStaffAsDto.Id && relevantWorkingDaysOfStaffInMonth.Contains(x.WorkingDay));
        var timeAccountSum = new TimeAccountSumForTimeAccountListDto {
          TotalTime = relevantTimeBalanceEntriesOfStaff.Sum(x => x.TotalTime),
          AllocatedTime = relevantTimeBalanceEntriesOfStaff.Sum(x => x.AllocatedTime),
          Absence = relevantTimeBalanceEntriesOfStaff.Sum(x => x.AbsenceTime),
          Premium = relevantTimeBalanceEntriesOfStaff.Sum(x => x.Premium),
          VariableTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.VariableTimeAccountCorrection),
          FixedTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.FixedTimeAccountCorrection),
          HolidayTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.HolidayTimeAccountCorrection),
          PremiumTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.PremiumTimeAccountCorrection),
          AutoVariableTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.AutoVariableTimeAccountCorrection),
          AutoFixedTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.AutoFixedTimeAccountCorrection),
          AutoIncludedOvertimeTimeAccountCorrection = relevantTimeBalanceEntriesOfStaff.Sum(x => x.AutoIncludedOvertimeTimeAccountCorrection),
        };

        // Gets the full entry list rather than the month-filtered one, because the day it looks up
        // lies before the month.
        BalanceOfTimeAccountDto balanceBeforeMonth = GetBalanceBeforeMonth(monthDefinition, singleStaffAsDto.Id, timeBalanceEntries);
        BalanceOfTimeAccountDto balanceAfterMonth = await GetBalanceAfterMonthAsync(singleStaffAsDto, monthDefinition, relevantTimeBalanceEntriesOfStaff, cancellationToken);
        TimeSpan? balanceInMonth = null;
        // The monthly change is only set when both ends have a balance. For example, 5h before and
        // 12h after gives 7h. A closing balance of null, as in a current month whose working day
        // cannot be determined, leaves it null.
        if (balanceBeforeMonth.Balance != null && balanceAfterMonth.Balance != null) {
          balanceInMonth = balanceAfterMonth.Balance.Value - balanceBeforeMonth.Balance.Value;
        }

        // ToList fixes each filtered set once, so the course holds materialised collections rather
        // than queries over the shared corrections.
        IEnumerable<VariableTimeAccountCorrectionDto> variableTimeAccountsCorrectionsOfStaffInMonth = timeAccountCorrections.VariableTimeAccountCorrections.Where(x => x.StaffId == singleStaffAsDto.Id && monthDefinition.IsDateInside(x.WorkingDay)).ToList();
        IEnumerable<FixedTimeAccountCorrectionDto> fixedTimeAccountsCorrectionsOfStaffInMonth = timeAccountCorrections.FixedTimeAccountCorrections.Where(x => x.StaffId == singleStaffAsDto.Id && monthDefinition.IsDateInside(x.WorkingDay)).ToList();
        IEnumerable<AutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountsCorrectionsOfStaffInMonth = timeAccountCorrections.AutoVariableTimeAccountCorrections.Where(x => x.StaffId == singleStaffAsDto.Id && monthDefinition.IsDateInside(x.WorkingDay)).ToList();
        IEnumerable<AutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountsCorrectionsOfStaffInMonth = timeAccountCorrections.AutoFixedTimeAccountCorrections.Where(x => x.StaffId == singleStaffAsDto.Id && monthDefinition.IsDateInside(x.WorkingDay)).ToList();
        IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountsCorrectionsOfStaffInMonth = timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections.Where(x => x.StaffId == singleStaffAsDto.Id && monthDefinition.IsDateInside(x.WorkingDay)).ToList();

        // SingleOrDefault throws if the calculated corrections hold more than one entry for the
        // same staff id.
        CalculatedTimeAccountCorrectionsOfStaffDto calculatedTimeAccountCorrectionsOfStaff = calculatedTimeAccountCorrections.SingleOrDefault(x => x.StaffId == singleStaffAsDto.Id);

        // Loaded over the widened interval, so the day before the month is included. These
        // definitions are only used for the validity check.
        IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(singleStaffAsDto.Id, maximalIntervalOfCalculationMonth, cancellationToken);
        bool isValid = CalculateIsValidForTimeAccountCourseOfStaffForMonth(monthDefinition, relevantTimeBalanceEntriesOfStaff.Count(), earliestAndLatestCalculatedWorkingDay, currentDate, workingDayDefinitions);

        timeAccountCourseOfStaff.Staff = singleStaffAsDto;
        timeAccountCourseOfStaff.MonthDefinition = monthDefinition;
        timeAccountCourseOfStaff.EarliestAndLatestCalculatedWorkingDay = earliestAndLatestCalculatedWorkingDay;
        timeAccountCourseOfStaff.TimeAccountSum = timeAccountSum;
        timeAccountCourseOfStaff.BalanceBeforeMonth = balanceBeforeMonth;
        timeAccountCourseOfStaff.BalanceAfterMonth = balanceAfterMonth;
        timeAccountCourseOfStaff.BalanceInMonth = balanceInMonth;
        timeAccountCourseOfStaff.VariableTimeAccountCorrections = variableTimeAccountsCorrectionsOfStaffInMonth;
        timeAccountCourseOfStaff.FixedTimeAccountCorrections = fixedTimeAccountsCorrectionsOfStaffInMonth;
        timeAccountCourseOfStaff.HolidayTimeAccountCorrections = calculatedTimeAccountCorrectionsOfStaff.HolidayTimeAccountCorrections;
        timeAccountCourseOfStaff.PremiumTimeAccountCorrections = calculatedTimeAccountCorrectionsOfStaff.PremiumTimeAccountCorrections;
        timeAccountCourseOfStaff.AutoVariableTimeAccountCorrections = autoVariableTimeAccountsCorrectionsOfStaffInMonth;
        timeAccountCourseOfStaff.AutoFixedTimeAccountCorrections = autoFixedTimeAccountsCorrectionsOfStaffInMonth;
        timeAccountCourseOfStaff.AutoIncludedOvertimeTimeAccountCorrections = autoIncludedOvertimeTimeAccountsCorrectionsOfStaffInMonth;
        timeAccountCourseOfStaff.IsValid = isValid;

        timeAccountCourses.Add(timeAccountCourseOfStaff);
      }
      return timeAccountCourses;
    }

    /// <summary>
    /// Looks up the entry of this staff member on the day given by ReduceDay on the month's first
    /// day. If there is no such entry, the opening balance is TimeSpan.Zero. SingleOrDefault throws
    /// if that staff member has two entries for that day.
    /// </summary>
    private BalanceOfTimeAccountDto GetBalanceBeforeMonth(MonthDefinitionDto monthDefinition, long staffId, IEnumerable<TimeBalanceEntryDto> timeBalanceEntries) {
      CheckUtils.EnsureNotNull(monthDefinition, timeBalanceEntries);
      Itenso.TimePeriod.Date workingDayBeforeMonth = monthDefinition.FirstDayOfMonth.ReduceDay();
      TimeBalanceEntryDto timeBalanceEntry = timeBalanceEntries.SingleOrDefault(x => x.StaffId == staffId && x.WorkingDay == workingDayBeforeMonth);
      TimeSpan balanceBeforeMonth = TimeSpan.Zero;
      if (timeBalanceEntry != null) {
        balanceBeforeMonth = timeBalanceEntry.Balance;
      }

      return new BalanceOfTimeAccountDto(workingDayBeforeMonth, balanceBeforeMonth);
    }

    /// <summary>
    /// Picks the day that closes the month and reads its balance from the month's entries; the
    /// balance is null if that day has no entry. A past month uses its last day. A current month
    /// uses the day before the working day that contains the current timestamp. Every other case
    /// returns the last day with a null balance.
    /// </summary>
    private async Task<BalanceOfTimeAccountDto> GetBalanceAfterMonthAsync(StaffDto staff, MonthDefinitionDto monthDefinition, IEnumerable<TimeBalanceEntryDto> relevantTimeBalancesEntriesOfStaff, CancellationToken cancellationToken = default) {
      CheckUtils.EnsureNotNull(staff, monthDefinition, relevantTimeBalancesEntriesOfStaff);
      if (monthDefinition.State == MonthChronologicalStateType.PastMonth) { // lastDayOfMonth
        return new BalanceOfTimeAccountDto(monthDefinition.LastDayOfMonth, relevantTimeBalancesEntriesOfStaff.SingleOrDefault(x => x.WorkingDay == monthDefinition.LastDayOfMonth)?.Balance);
      }

      if (monthDefinition.State == MonthChronologicalStateType.CurrentMonth) { // lastCalculatedWorkingDay
        WorkingDayDefinitionDto currentWorkingDayDefinition;
        try {
          // The working day is looked up for the current timestamp rather than a calendar date.
          // This lets the contract decide which working day "now" belongs to.
          currentWorkingDayDefinition = await contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staff.Id, DateTime.Now, cancellationToken);
        } catch (WorkingDayOfTimestampCannotBeDeterminedException) {
          // If no working day can be determined for now, the closing balance is left unknown, not
          // treated as an error.
          return new BalanceOfTimeAccountDto(monthDefinition.LastDayOfMonth, null);
        }
        if (currentWorkingDayDefinition != null) {
          // The working day must lie after the month's first day, so the day before it still falls
          // inside the month's entries. For example, if the month starts on the 1st and the
          // current working day is the 10th, the entry of the 9th is read. If the current working
          // day is the 1st, the method falls through to the null result below.
          if (currentWorkingDayDefinition.Date > monthDefinition.FirstDayOfMonth) {
            Itenso.TimePeriod.Date lastCalculatedWorkingDay = currentWorkingDayDefinition.Date - TimeSpan.FromDays(1);
            return new BalanceOfTimeAccountDto(lastCalculatedWorkingDay, relevantTimeBalancesEntriesOfStaff.SingleOrDefault(x => x.WorkingDay == lastCalculatedWorkingDay)?.Balance);
          }
        }
      }

      return new BalanceOfTimeAccountDto(monthDefinition.LastDayOfMonth, null);
    }

    /// <summary>
    /// Decides whether a course can be relied on, based on the month's state. All receives the full
    /// working day definitions, so on an empty sequence it returns true. Any state not handled here
    /// throws NotSupportedException.
    /// </summary>
    private bool CalculateIsValidForTimeAccountCourseOfStaffForMonth(MonthDefinitionDto monthDefinition, int calculatedWorkingDaysInMonth, EarliestAndLatestCalculatedWorkingDayDto earliestAndLatestCalculatedWorkingDay, Itenso.TimePeriod.Date currentDate, IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions) {
      CheckUtils.EnsureNotNull(monthDefinition, earliestAndLatestCalculatedWorkingDay, workingDayDefinitions);
      switch (monthDefinition.State) {
        case MonthChronologicalStateType.PastMonth:
          if (workingDayDefinitions.All(x => x.Validity == WorkingDayValidityType.Valid)) {
            return true;
          }
          // A past month also counts as valid once the latest calculated working day reaches or
          // passes its last day, even if some working day definitions are not valid.
          if (earliestAndLatestCalculatedWorkingDay.LatestCalculatedWorkingDay != null && monthDefinition.LastDayOfMonth <= earliestAndLatestCalculatedWorkingDay.LatestCalculatedWorkingDay) {
            return true;
          }
          return false;
        case MonthChronologicalStateType.CurrentMonth:
          Itenso.TimePeriod.Date beforeCurrentDate = currentDate.ReduceDay();
          // A current month is invalid only when a latest calculated working day exists and is not
          // the day given by ReduceDay on today. If no day has been calculated yet, the latest day
          // is null and the month counts as valid.
          if (earliestAndLatestCalculatedWorkingDay.LatestCalculatedWorkingDay != null && earliestAndLatestCalculatedWorkingDay.LatestCalculatedWorkingDay != beforeCurrentDate) {
            return false;
          }
          return true;
        case MonthChronologicalStateType.ProspectiveMonth:
          // For a prospective month, only the number of calculated entries within the month's
          // dates is looked at.
          return 0 <= calculatedWorkingDaysInMonth;
        default:
          throw new System.NotSupportedException();
      }
    }
  }
}
