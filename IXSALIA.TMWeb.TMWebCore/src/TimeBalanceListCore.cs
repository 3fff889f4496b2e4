/*
 * Builds time balance lists for a set of distinct staff members and a range of calculation months.
 * Everything for the whole span of days is loaded once: the month definitions, the evaluated
 * working days with their calculation bases, the staff, and the time account corrections. The span
 * is widened to whole weeks, from the Monday of the earliest month start to the Sunday of the
 * latest month end. For each staff member, booking pairs are then loaded for the runs of valid
 * days. For each month, GenerateDay builds the seven days of every Monday-to-Sunday week,
 * weekCalculationCore calculates each week, and monthCalculationCore calculates the month from the
 * days inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.Week;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore
{
    /// <summary>
    /// Generates time balance lists: per staff member and month the whole weeks (Monday to Sunday)
    /// touching the month, each day with its evaluation, booking pairs and time account corrections,
    /// and the results of every week and of the month. Days of the weeks outside the month are
    /// listed as not relevant.
    /// </summary>
    public class TimeBalanceListCore : ITimeBalanceListCore
    {
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly IMonthCalculationCore monthCalculationCore;
        private readonly IWeekCalculationCore weekCalculationCore;
        private readonly ITimeBookingPairCore timeBookingPairCore;
        private readonly ITimeAccountCorrectionCore timeAccountCorrectionCore;
        private readonly IStaffCore staffCore;

        public TimeBalanceListCore(IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
            IContractAnalysisCore contractAnalysisCore,
            IMonthCalculationCore monthCalculationCore,
            IWeekCalculationCore weekCalculationCore,
            ITimeBookingPairCore timeBookingPairCore,
            ITimeAccountCorrectionCore timeAccountCorrectionCore,
            IStaffCore staffCore)
        {
            this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.monthCalculationCore = monthCalculationCore;
            this.weekCalculationCore = weekCalculationCore;
            this.timeBookingPairCore = timeBookingPairCore;
            this.timeAccountCorrectionCore = timeAccountCorrectionCore;
            this.staffCore = staffCore;
        }

        public async Task<TimeBalanceListDto> GenerateTimeBalanceListAsync(long staffId, CalculationMonthDto month, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(month);

            // Single throws unless the one staff member and the one month produce exactly one
            // list.
            return (await GenerateTimeBalanceListsAsync(staffId.ToEnumerable(), month.ToCalculationMonthRange(), cancellationToken)).Single();
        }

        public Task<IEnumerable<TimeBalanceListDto>> GenerateTimeBalanceListsAsync(IEnumerable<long> staffIds, CalculationMonthDto month, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(month);

            return GenerateTimeBalanceListsAsync(staffIds, month.ToCalculationMonthRange(), cancellationToken);
        }

        public Task<IEnumerable<TimeBalanceListDto>> GenerateTimeBalanceListsAsync(long staffId, CalculationMonthRangeDto months, CancellationToken cancellationToken = default)
        {
            return GenerateTimeBalanceListsAsync(staffId.ToEnumerable(), months, cancellationToken);
        }

        /// <summary>
        /// The lists come ordered by staff member (in the given order) and month.
        /// </summary>
        public async Task<IEnumerable<TimeBalanceListDto>> GenerateTimeBalanceListsAsync(IEnumerable<long> staffIds, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, calculationMonths);

            IList<long> staffIdList = staffIds.Distinct().ToList();
            IList<TimeBalanceListDto> timeBalanceLists = new List<TimeBalanceListDto>();
            // Returns early, so Min and Max below are never called on the month definitions of an
            // empty staff set.
            if (staffIdList.Empty())
            {
                return timeBalanceLists;
            }

            // The month definitions hold each staff member's own first and last day, so different
            // staff members may cover different days for the same month.
            IList<MonthDefinitionDto> monthDefinitions = (await contractAnalysisCore.GetMonthDefinitionsAsync(calculationMonths, staffIdList, cancellationToken)).ToList();
            // Whole weeks are listed, so the days of the first and the last week reaching into the
            // neighbouring months are evaluated as well.
            IDateFrame workingDays = new DateFrame(GetMondayOfWeek(monthDefinitions.Min(x => x.FirstDayOfMonth)), GetMondayOfWeek(monthDefinitions.Max(x => x.LastDayOfMonth)).AddDays(6));

            (IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<WorkingDayCalculationBaseDto> calculationBases) =
                await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysWithCalculationBasesAsync(staffIdList, workingDays, cancellationToken: cancellationToken);
            // Each staff member is picked from this list with Single below, which throws if a
            // staff id is missing or appears twice.
            IList<StaffDto> staff = await staffCore.GetStaffAsync(staffIdList, cancellationToken);
            // The corrections of all staff members over the whole span are loaded at once;
            // GenerateDay filters them by staff member and day.
            TimeAccountCorrectionsDto timeAccountCorrections = timeAccountCorrectionCore.GetTimeAccountCorrections(staffIdList, workingDays);

            foreach (long staffId in staffIdList)
            {
                // ToDictionary throws if the same date occurs twice for one staff member. The week
                // loop below needs an evaluated day and a calculation base for each of the seven
                // dates, and throws KeyNotFoundException if one is missing.
                IDictionary<Date, EvaluatedWorkingDayDto> evaluatedWorkingDaysOfStaff = evaluatedWorkingDays.Where(x => x.StaffId == staffId).ToDictionary(x => x.Date);
                IDictionary<Date, WorkingDayCalculationBaseDto> calculationBasesOfStaff = calculationBases.Where(x => x.StaffId == staffId).ToDictionary(x => x.Date);
                // Booking pairs are loaded once per staff member over all of that member's
                // evaluated days, not once per month.
                IList<TimeBookingPairDto> timeBookingPairsOfStaff = await GetTimeBookingPairsAsync(staffId, evaluatedWorkingDaysOfStaff.Values, cancellationToken);
                StaffDto staffOfList = staff.Single(x => x.Id == staffId);

                // The months are processed in date order, so each staff member's lists follow the
                // month order.
                foreach (MonthDefinitionDto monthDefinition in monthDefinitions.Where(x => x.StaffId == staffId).OrderBy(x => x.FirstDayOfMonth))
                {
                    IList<WeekOfTimeBalanceListDto> weeks = new List<WeekOfTimeBalanceListDto>();
                    // Starts at the Monday of the week that holds the month's first day, and
                    // continues while that Monday is on or before the month's last day. Example:
                    // for a month from Wednesday 1 June to Thursday 30 June 2022, the weeks start
                    // on 30 May and on 6, 13, 20 and 27 June, and the last week ends on 3 July.
                    for (Date monday = GetMondayOfWeek(monthDefinition.FirstDayOfMonth); monday <= monthDefinition.LastDayOfMonth; monday = monday.AddDays(7))
                    {
                        IList<DayOfTimeBalanceListDto> days = new DateFrame(monday, monday.AddDays(6))
                            .Select(date => GenerateDay(evaluatedWorkingDaysOfStaff[date], calculationBasesOfStaff[date], monthDefinition, timeBookingPairsOfStaff, timeAccountCorrections))
                            .ToList();
                        // The week number comes from the Monday, and the year stored with it is
                        // the Monday's calendar year.
                        int weekOfYear = ItensoDateUtils.GetWeekOfYear(monday);

                        // The week result includes all seven days, including those outside the
                        // month.
                        EvaluatedWeekDto evaluatedWeek = weekCalculationCore.CalculateWeek(new WeekCalculationBaseDto
                        {
                            Year = monday.Year,
                            WeekOfYear = weekOfYear,
                            EvaluatedWorkingDays = days.Select(x => x.EvaluatedWorkingDay).ToList()
                        });
                        weeks.Add(new WeekOfTimeBalanceListDto(monday.Year, weekOfYear, evaluatedWeek, days));
                    }

                    // Unlike the weeks, the month result uses only the days inside the month
                    // definition, in date order.
                    EvaluatedMonthDto evaluatedMonth = monthCalculationCore.CalculateMonth(new MonthCalculationBaseDto
                    {
                        MonthDefinition = monthDefinition,
                        EvaluatedWorkingDays = evaluatedWorkingDaysOfStaff.Values.Where(x => monthDefinition.IsDateInside(x.Date)).OrderBy(x => x.Date).ToList()
                    });

                    // One list is added for each staff member and month.
                    timeBalanceLists.Add(new TimeBalanceListDto(staffOfList, new MonthOfTimeBalanceListDto(monthDefinition, evaluatedMonth, weeks)));
                }
            }

            return timeBalanceLists;
        }

        private static DayOfTimeBalanceListDto GenerateDay(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase, MonthDefinitionDto monthDefinition,
            IEnumerable<TimeBookingPairDto> timeBookingPairsOfStaff, TimeAccountCorrectionsDto timeAccountCorrections)
        {
            long staffId = evaluatedWorkingDay.StaffId;
            Date date = evaluatedWorkingDay.Date;

            return new DayOfTimeBalanceListDto(evaluatedWorkingDay, calculationBase)
            {
                IsRelevant = monthDefinition.IsDateInside(date),
                TimeBookingPairs = timeBookingPairsOfStaff.Where(x => x.WorkingDay == date).ToList(),
                VariableTimeAccountCorrections = timeAccountCorrections.VariableTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<VariableTimeAccountCorrectionDto>(),
                FixedTimeAccountCorrection = timeAccountCorrections.FixedTimeAccountCorrections?.FirstOrDefault(x => x.StaffId == staffId && x.WorkingDay == date),
                HolidayTimeAccountCorrection = evaluatedWorkingDay.Evaluation?.CalculatedHolidayTimeAccountCorrection,
                PremiumTimeAccountCorrections = evaluatedWorkingDay.Evaluation?.CalculatedPremiumTimeAccountCorrections?.ToList() ?? new List<CalculatedPremiumTimeAccountCorrectionDto>(),
                AutoVariableTimeAccountCorrections = timeAccountCorrections.AutoVariableTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<AutoVariableTimeAccountCorrectionDto>(),
                AutoFixedTimeAccountCorrections = timeAccountCorrections.AutoFixedTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<AutoFixedTimeAccountCorrectionDto>(),
                AutoIncludedOvertimeTimeAccountCorrections = timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<AutoIncludedOvertimeTimeAccountCorrectionDto>()
            };
        }

        /// <summary>
        /// Booking pairs exist for valid working days only, so they are loaded for every run of
        /// consecutive valid days.
        /// </summary>
        private async Task<IList<TimeBookingPairDto>> GetTimeBookingPairsAsync(long staffId, IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfStaff, CancellationToken cancellationToken)
        {
            // The trailing null appended below ends the last run, so its booking pairs are loaded
            // too. Example: valid days 1 to 3, an invalid day 4 and valid days 5 to 7 lead to two
            // requests, one for 1 to 3 and one for 5 to 7.
            List<TimeBookingPairDto> timeBookingPairs = new List<TimeBookingPairDto>();
            IList<Date> validDaysInARow = new List<Date>();

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfStaff.OrderBy(x => x.Date).Concat(new EvaluatedWorkingDayDto[] { null }))
            {
                if (evaluatedWorkingDay != null && evaluatedWorkingDay.IsValid)
                {
                    validDaysInARow.Add(evaluatedWorkingDay.Date);
                    continue;
                }

                // Any day that is not valid ends the current run and triggers one request for that
                // run; nothing is requested for the invalid day itself.
                if (validDaysInARow.Any())
                {
                    timeBookingPairs.AddRange(await timeBookingPairCore.GetTimeBookingPairsAsync(staffId, new DateFrame(validDaysInARow.First(), validDaysInARow.Last()), cancellationToken));
                    validDaysInARow.Clear();
                }
            }

            return timeBookingPairs;
        }

        private static Date GetMondayOfWeek(Date date)
        {
            // DayOfWeek counts from Sunday as 0, so adding 6 modulo 7 gives the number of days
            // since Monday. Sunday gives 6, Monday 0 and Wednesday 2.
            return date.ReduceDay(((int)date.DateTime.DayOfWeek + 6) % 7);
        }
    }
}
