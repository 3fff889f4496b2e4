/*
 * Builds a month-by-month time account trend for one staff member across a range of calculation
 * months, plus a sum over the whole range. GenerateTimeAccountTrendAsync loads month definitions,
 * working day definitions, time balance entries and corrections once for the whole covered date
 * frame. It then slices each of them down to each month. Per month it fills the totals, then the
 * opening and closing balances, then a validity flag. The finished months are folded into one
 * summary record. The private helpers share no state and work only on the values passed in.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
    public class TimeAccountTrendCore : ITimeAccountTrendCore
    {
        /// <summary>
        /// Upper limit on the number of calculation months one request may span; it is handed to
        /// the range check before any data is loaded.
        /// </summary>
        private const int maximalSupportedMonthsForTimeAccountTrend = 12;

        /// <summary>
        /// Injected services supplying the source data; the class only reads from them and keeps
        /// nothing else between calls.
        /// </summary>
        private readonly ITimeAccountBalanceCore timeBalanceCore;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly ITimeAccountCorrectionCore timeAccountCorrectionCore;
        private readonly ICalculatedTimeAccountCorrectionCore calculatedTimeAccountCorrectionCore;

        public TimeAccountTrendCore(ITimeAccountBalanceCore timeBalanceCore,
            IContractAnalysisCore contractAnalysisCore,
            ITimeAccountCorrectionCore timeAccountCorrectionCore,
            ICalculatedTimeAccountCorrectionCore calculatedTimeAccountCorrectionCore)
        {
            this.timeBalanceCore = timeBalanceCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.timeAccountCorrectionCore = timeAccountCorrectionCore;
            this.calculatedTimeAccountCorrectionCore = calculatedTimeAccountCorrectionCore;
        }

        public async Task<TimeAccountTrendDto> GenerateTimeAccountTrendAsync(long staffId, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(calculationMonths);
            // The range is checked against the 12-month limit before any service call, so an
            // oversized request fails before data is loaded.
            calculationMonths.Check(maximalSupportedMonthsForTimeAccountTrend);

            IDictionary<CalculationMonthDto, MonthDefinitionDto> monthDefinitionsForCalculationMonths = await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonths, staffId, cancellationToken);

            // The frame runs from one reduced day before the earliest month start to the latest
            // month end. That extra leading day is what lets SetBalancesOfTimeAccountTrendForMonth
            // find the balance of the day before the first month.
            IDateFrame relevantWorkingDays = GetRelevantDateFrameForTimeAccountTrendFromMonthDefinitions((monthDefinitionsForCalculationMonths.Select(x => { return x.Value; })));

            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, relevantWorkingDays, cancellationToken);

            IEnumerable<TimeBalanceEntryDto> timeBalanceEntries = await timeBalanceCore.GetTimeBalanceEntriesForWorkingDaysAsync(staffId, relevantWorkingDays, cancellationToken);

            // Manual and auto corrections come from this non-calculated source. Only the holiday
            // and premium lists below are taken from the calculated corrections.
            TimeAccountCorrectionsDto timeAccountCorrections = timeAccountCorrectionCore.GetTimeAccountCorrections(staffId.ToEnumerable(), relevantWorkingDays);
            CalculatedTimeAccountCorrectionsOfStaffDto calculatedTimeAccountCorrections = await calculatedTimeAccountCorrectionCore.GetCalculatedTimeAccountCorrectionsAsync(staffId, calculationMonths, true, cancellationToken);

            IList<TimeAccountTrendForMonthDto> timeAccountTrendForMonths = new List<TimeAccountTrendForMonthDto>();

            // One trend entry is produced per month key, in the dictionary's enumeration order, so
            // the order of Months follows that order.
            foreach (CalculationMonthDto currentMonth in monthDefinitionsForCalculationMonths.Keys)
            {
                MonthDefinitionDto monthDefinition = monthDefinitionsForCalculationMonths[currentMonth];

                // Each slice is materialized with ToList so that the later sums and counts do not
                // re-run the IsDateInside filter on every enumeration.
                IEnumerable<TimeBalanceEntryDto> timeBalanceEntriesOfMonth = timeBalanceEntries.Where(x => monthDefinition.IsDateInside(x.WorkingDay)).ToList();
                IEnumerable<WorkingDayDefinitionDto> workingDayDefinitionsOfMonth = workingDayDefinitions.Where(x => monthDefinition.IsDateInside(x.Date)).ToList();
                IEnumerable<VariableTimeAccountCorrectionDto> variableTimeAccountCorrections = timeAccountCorrections.VariableTimeAccountCorrections.Where(variableTimeAccountCorrection => monthDefinition.IsDateInside(variableTimeAccountCorrection.WorkingDay)).ToList();
                IEnumerable<FixedTimeAccountCorrectionDto> fixedTimeAccountCorrections = timeAccountCorrections.FixedTimeAccountCorrections.Where(fixedTimeAccountCorrection => monthDefinition.IsDateInside(fixedTimeAccountCorrection.WorkingDay)).ToList();
                IEnumerable<HolidayTimeAccountCorrectionDto> calculatedHolidayTimeAccountCorrectionsOfMonth = calculatedTimeAccountCorrections.HolidayTimeAccountCorrections.Where(fixedTimeAccountCorrection => monthDefinition.IsDateInside(fixedTimeAccountCorrection.WorkingDay)).ToList();
                IEnumerable<PremiumTimeAccountCorrectionDto> calculatedPremiumTimeAccountCorrectionsOfMonth = calculatedTimeAccountCorrections.PremiumTimeAccountCorrections.Where(premiumTimeAccountCorrection => monthDefinition.IsDateInside(premiumTimeAccountCorrection.WorkingDay)).ToList();
                // Despite the "calculated" prefix, these auto correction lists are filtered from
                // timeAccountCorrections, not from calculatedTimeAccountCorrections.
                IEnumerable<AutoVariableTimeAccountCorrectionDto> calculatedAutoVariableTimeAccountCorrectionsOfMonth = timeAccountCorrections.AutoVariableTimeAccountCorrections.Where(autoVariableTimeAccountCorrection => monthDefinition.IsDateInside(autoVariableTimeAccountCorrection.WorkingDay)).ToList();
                IEnumerable<AutoFixedTimeAccountCorrectionDto> calculatedAutoFixedTimeAccountCorrectionsOfMonth = timeAccountCorrections.AutoFixedTimeAccountCorrections.Where(autoFixedTimeAccountCorrection => monthDefinition.IsDateInside(autoFixedTimeAccountCorrection.WorkingDay)).ToList();
                IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> calculatedAutoIncludedOvertimeTimeAccountCorrectionsOfMonth = timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections.Where(autoIncludedOvertimeTimeAccountCorrection => monthDefinition.IsDateInside(autoIncludedOvertimeTimeAccountCorrection.WorkingDay)).ToList();
                TimeAccountTrendForMonthDto timeAccountTrendForMonth = new TimeAccountTrendForMonthDto()
                {
                    MonthDefinition = monthDefinition,
                    VariableTimeAccountCorrections = variableTimeAccountCorrections,
                    FixedTimeAccountCorrections = fixedTimeAccountCorrections,
                    HolidayTimeAccountCorrections = calculatedHolidayTimeAccountCorrectionsOfMonth,
                    PremiumTimeAccountCorrections = calculatedPremiumTimeAccountCorrectionsOfMonth,
                    AutoVariableTimeAccountCorrections = calculatedAutoVariableTimeAccountCorrectionsOfMonth,
                    AutoFixedTimeAccountCorrections = calculatedAutoFixedTimeAccountCorrectionsOfMonth,
                    AutoIncludedOvertimeTimeAccountCorrections = calculatedAutoIncludedOvertimeTimeAccountCorrectionsOfMonth
                };
                
                // Totals use only the entries of this month, whereas the balance step below gets
                // the full entry list, because the day before the month lies outside the month.
                CalculateTimeAccountTrendForMonth(timeAccountTrendForMonth, timeBalanceEntriesOfMonth);

                SetBalancesOfTimeAccountTrendForMonth(timeAccountTrendForMonth, monthDefinition, timeBalanceEntries);

                // Validity compares the count of balance entries in the month with the working day
                // definitions the month's state requires.
                timeAccountTrendForMonth.IsValid = GetValidityOfTimeAccountTrendForMonth(monthDefinition, timeBalanceEntriesOfMonth, workingDayDefinitionsOfMonth);

                timeAccountTrendForMonths.Add(timeAccountTrendForMonth);
            }

            // The sum is built from the finished month records, so it must run after the loop has
            // filled every month's totals and validity.
            return new TimeAccountTrendDto()
            {
                StaffId = staffId,
                Months = timeAccountTrendForMonths,
                Sum = CalculateTimeAccountTrendSum(timeAccountTrendForMonths),
            };
        }

        /// <summary>
        /// The earliest first day and the latest last day across all month definitions bound the
        /// frame used for every data query in the request.
        /// </summary>
        private IDateFrame GetRelevantDateFrameForTimeAccountTrendFromMonthDefinitions(IEnumerable<MonthDefinitionDto> monthDefinitions)
        {
            Date minDate = monthDefinitions.Min(x => { return x.FirstDayOfMonth; });
            Date maxDate = monthDefinitions.Max(x => x.LastDayOfMonth);
            // ReduceDay moves the start back so the frame also covers the day preceding the first
            // month.
            return new DateFrame(ItensoDateUtils.ReduceDay(minDate), maxDate);
        }

        /// <summary>
        /// Each total is the plain sum of one field over the month's entries. The two derived
        /// values are computed from those sums at the end.
        /// </summary>
        private void CalculateTimeAccountTrendForMonth(TimeAccountTrendForMonthDto timeAccountTrendForMonth, IEnumerable<TimeBalanceEntryDto> calculatedTimeBalanceEntriesInMonth)
        {
            CheckUtils.EnsureNotNull(timeAccountTrendForMonth, calculatedTimeBalanceEntriesInMonth);

            timeAccountTrendForMonth.TotalTime = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.TotalTime);
            timeAccountTrendForMonth.TotalAbsenceTime = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.AbsenceTime);
            timeAccountTrendForMonth.TotalAllocatedTime = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.AllocatedTime);
            timeAccountTrendForMonth.TotalVariableTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.VariableTimeAccountCorrection);
            timeAccountTrendForMonth.TotalFixedTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.FixedTimeAccountCorrection);
            timeAccountTrendForMonth.HolidayTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.HolidayTimeAccountCorrection);
            timeAccountTrendForMonth.PremiumTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.PremiumTimeAccountCorrection);
            timeAccountTrendForMonth.TotalAutoVariableTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.AutoVariableTimeAccountCorrection);
            timeAccountTrendForMonth.TotalAutoFixedTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.AutoFixedTimeAccountCorrection);
            timeAccountTrendForMonth.TotalAutoIncludedOvertimeTimeAccountCorrection = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.AutoIncludedOvertimeTimeAccountCorrection);
            timeAccountTrendForMonth.TotalPremium = TimeSpanUtils.Sum(calculatedTimeBalanceEntriesInMonth, x => x.Premium);
            timeAccountTrendForMonth.TotalTimeWithAbsenceTime = timeAccountTrendForMonth.TotalTime + timeAccountTrendForMonth.TotalAbsenceTime;
            // Example: 150h worked plus 8h absence gives 158h with absence. Against 160h
            // allocated, that is a carry-over of -2h.
            timeAccountTrendForMonth.CarryOverWorkingTime = timeAccountTrendForMonth.TotalTimeWithAbsenceTime - timeAccountTrendForMonth.TotalAllocatedTime;
        }

        /// <summary>
        /// The opening balance is read from the day just before the month. The closing balance is
        /// read from the latest entry dated inside the month.
        /// </summary>
        private void SetBalancesOfTimeAccountTrendForMonth(TimeAccountTrendForMonthDto timeAccountTrendForMonth, MonthDefinitionDto monthDefinition, IEnumerable<TimeBalanceEntryDto> timeBalanceEntries)
        {
            CheckUtils.EnsureNotNull(timeAccountTrendForMonth, monthDefinition, timeBalanceEntries);

            Date lastDayBeforeMonth = monthDefinition.FirstDayOfMonth.ReduceDay();
            // SingleOrDefault expects at most one entry per working day; a second entry for that
            // day would throw. If no entry exists, the opening balance falls back to zero.
            timeAccountTrendForMonth.BalanceBeforeMonth = timeBalanceEntries.SingleOrDefault(x => x.WorkingDay == lastDayBeforeMonth)?.Balance ?? TimeSpan.Zero;
            // Taking the latest-dated entry in the month means a month whose last days lack
            // entries ends on the most recent balance available. A month without any entry ends at
            // zero.
            timeAccountTrendForMonth.BalanceAfterMonth = timeBalanceEntries.Where(x => monthDefinition.IsDateInside(x.WorkingDay)).OrderByDescending(x => x.WorkingDay).FirstOrDefault()?.Balance ?? TimeSpan.Zero;
        }

        /// <summary>
        /// The month state decides how many balance entries must exist. The month is valid when the
        /// available entries reach that minimum, though some branches return their answer early.
        /// </summary>
        private bool GetValidityOfTimeAccountTrendForMonth(MonthDefinitionDto monthDefinition, IEnumerable<TimeBalanceEntryDto> calculatedTimeBalanceEntriesInMonth, IEnumerable<WorkingDayDefinitionDto> workingDayDefinitionsOfMonth)
        {
            CheckUtils.EnsureNotNull(monthDefinition, calculatedTimeBalanceEntriesInMonth, workingDayDefinitionsOfMonth);

            int minimalWorkingDayDefinitions;
            switch (monthDefinition.State)
            {
                case MonthChronologicalStateType.PastMonth:
                    // A past month whose working days are all Valid or MALUS is accepted at once;
                    // this also holds when the month has no definitions. Otherwise, every working
                    // day definition of the month needs an entry.
                    if (workingDayDefinitionsOfMonth.All(x => x.Validity == WorkingDayValidityType.Valid || x.Validity == WorkingDayValidityType.MALUS))
                    {
                        return true;
                    }

                    // Example: 20 definitions with one invalid day require 20 entries. If only 19
                    // exist, the month is marked invalid.
                    minimalWorkingDayDefinitions = workingDayDefinitionsOfMonth.Count();
                    break;
                case MonthChronologicalStateType.CurrentMonth:
                    // The current working day is the single definition whose validity period
                    // contains the present moment. More than one match would make SingleOrDefault
                    // throw.
                    WorkingDayDefinitionDto currentWorkingDayIndicatorForMonth = workingDayDefinitionsOfMonth.SingleOrDefault(x => x.IsValidityTimePeriodAvailable && x.ValidityTimePeriod.HasInside(DateTime.Now));
                    if (currentWorkingDayIndicatorForMonth == null)
                    {
                        // Without a current working day, the month is valid only if every
                        // definition is MALUS, which is also true for an empty list.
                        if (workingDayDefinitionsOfMonth.All(x => x.Validity == WorkingDayValidityType.MALUS))
                        {
                            return true;
                        }

                        return false;
                    }

                    Date currentWorkingDay = currentWorkingDayIndicatorForMonth.Date;
                    // Only days before the current working day must already have entries. Example:
                    // if the current day is the 10th and seven working days precede it, at least
                    // seven entries are needed.
                    minimalWorkingDayDefinitions = workingDayDefinitionsOfMonth.Count(x => x.Date < currentWorkingDay);
                    break;
                case MonthChronologicalStateType.ProspectiveMonth:
                    // A requirement of zero always passes, since the entry count cannot be
                    // negative.
                    minimalWorkingDayDefinitions = 0;
                    break;
                default:
                    // Any state outside these three is rejected rather than treated as valid or
                    // invalid.
                    throw new NotSupportedException();
            }

            int availableTimeBalanceEntriesInMonth = calculatedTimeBalanceEntriesInMonth.Count();
            return minimalWorkingDayDefinitions <= availableTimeBalanceEntriesInMonth;
        }

        /// <summary>
        /// Scalar totals are added across months, and the per-month correction lists are
        /// concatenated in month order. The summary counts as valid only when every month is valid.
        /// </summary>
        private TimeAccountTrendDataDto CalculateTimeAccountTrendSum(IEnumerable<TimeAccountTrendForMonthDto> timeAccountTrendForMonths)
        {
            CheckUtils.EnsureNotNull(timeAccountTrendForMonths);
            
            TimeAccountTrendDataDto timeAccountTrendData = new TimeAccountTrendDataDto()
            {
                TotalTime = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalTime),
                TotalAbsenceTime = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalAbsenceTime),
                TotalTimeWithAbsenceTime = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalTimeWithAbsenceTime),
                TotalAllocatedTime = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalAllocatedTime),
                TotalVariableTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalVariableTimeAccountCorrection),
                TotalFixedTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalFixedTimeAccountCorrection),
                HolidayTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.HolidayTimeAccountCorrection),
                PremiumTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.PremiumTimeAccountCorrection),
                TotalAutoVariableTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalAutoVariableTimeAccountCorrection),
                TotalAutoFixedTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalAutoFixedTimeAccountCorrection),
                TotalAutoIncludedOvertimeTimeAccountCorrection = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalAutoIncludedOvertimeTimeAccountCorrection),
                TotalPremium = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalPremium),
                TotalConsideredPremium = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalConsideredPremium),
                IsValid = timeAccountTrendForMonths.All(x => x.IsValid),
                VariableTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.VariableTimeAccountCorrections).ToList(),
                FixedTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.FixedTimeAccountCorrections).ToList(),
                HolidayTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.HolidayTimeAccountCorrections).ToList(),
                PremiumTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.PremiumTimeAccountCorrections).ToList(),
                AutoVariableTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.AutoVariableTimeAccountCorrections).ToList(),
                AutoFixedTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.AutoFixedTimeAccountCorrections).ToList(),
                AutoIncludedOvertimeTimeAccountCorrections = timeAccountTrendForMonths.SelectMany(x => x.AutoIncludedOvertimeTimeAccountCorrections).ToList(),
            };

            
            timeAccountTrendData.TotalTimeWithAbsenceTime = TimeSpanUtils.Sum(timeAccountTrendForMonths, x => x.TotalTimeWithAbsenceTime);
            // Carry-over for the range is derived from the summed totals, in the same way as for a
            // single month, rather than by adding the months' carry-over values.
            timeAccountTrendData.CarryOverWorkingTime = timeAccountTrendData.TotalTimeWithAbsenceTime - timeAccountTrendData.TotalAllocatedTime;

            return timeAccountTrendData;
        }
    }
}
