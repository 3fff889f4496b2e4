/*
 * Evaluates working days of one or many staff members for a single date, a date frame, one
 * calculation month or a range of months. Every public overload ends in one of two methods.
 * GetEvaluatedWorkingDaysWithCalculationBasesAsync works on a plain frame.
 * GetEvaluatedWorkingDaysWithMonthDefinitionsAsync first turns months into a frame and then trims
 * the result back to each staff member's own months. Both remove duplicate staff ids, put default
 * settings in place of null and call CalculateWorkingDaysAsync, which loads all inputs in bulk
 * before it evaluates any day. The instance holds only its injected cores; each call works on its
 * own locals.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Utils;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Calculation.WorkingDay
{
    /// <summary>
    /// Loads everything the calculation of working days needs, builds one calculation base per
    /// staff member and working day and evaluates the days of each staff member in date order,
    /// so that every day continues from the balance of the day before.
    /// </summary>
    public class WorkingDayCalculationCompositionCore : IWorkingDayCalculationCompositionCore
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<WorkingDayCalculationCompositionCore>();

        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly IFullWorkingDayCalculationCore fullWorkingDayCalculationCore;
        private readonly IWorkingDayCalculationCore workingDayCalculationCore;
        private readonly IGlobalEvaluationParameterCore globalEvaluationParameterCore;
        private readonly IGetTimeBookingCore getTimeBookingCore;
        private readonly IAbsenceCompositionForAbsenceEvaluationCore absenceCompositionForAbsenceEvaluationCore;
        private readonly ITimeAccountCorrectionCore timeAccountCorrectionCore;
        private readonly IMandatoryOvertimeForCalculationCore mandatoryOvertimeForCalculationCore;
        private readonly ITimeAccountBalanceCore timeAccountBalanceCore;
        private readonly IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore;

        public WorkingDayCalculationCompositionCore(IContractAnalysisCore contractAnalysisCore,
            IFullWorkingDayCalculationCore fullWorkingDayCalculationCore,
            IWorkingDayCalculationCore workingDayCalculationCore,
            IGlobalEvaluationParameterCore globalEvaluationParameterCore,
            IGetTimeBookingCore getTimeBookingCore,
            IAbsenceCompositionForAbsenceEvaluationCore absenceCompositionForAbsenceEvaluationCore,
            ITimeAccountCorrectionCore timeAccountCorrectionCore,
            IMandatoryOvertimeForCalculationCore mandatoryOvertimeForCalculationCore,
            ITimeAccountBalanceCore timeAccountBalanceCore,
            IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore)
        {
            this.contractAnalysisCore = contractAnalysisCore;
            this.fullWorkingDayCalculationCore = fullWorkingDayCalculationCore;
            this.workingDayCalculationCore = workingDayCalculationCore;
            this.globalEvaluationParameterCore = globalEvaluationParameterCore;
            this.getTimeBookingCore = getTimeBookingCore;
            this.absenceCompositionForAbsenceEvaluationCore = absenceCompositionForAbsenceEvaluationCore;
            this.timeAccountCorrectionCore = timeAccountCorrectionCore;
            this.mandatoryOvertimeForCalculationCore = mandatoryOvertimeForCalculationCore;
            this.timeAccountBalanceCore = timeAccountBalanceCore;
            this.workingTimeStatusCalculationCore = workingTimeStatusCalculationCore;
        }

        #region IWorkingDayCalculationCompositionCore

        public async Task<EvaluatedWorkingDayDto> GetEvaluatedWorkingDaysAsync(long staffId, Date workingDay,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            // Single throws unless exactly one day comes back. A date for which the staff member
            // has no working day definition therefore fails here instead of returning null.
            return (await GetEvaluatedWorkingDaysAsync(staffId.ToEnumerable(), workingDay.ToDateFrame(), overallSettings, isValidatingWorkingDayDefinitions, cancellationToken)).Single();
        }

        public Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(long staffId, IDateFrame workingDays,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            return GetEvaluatedWorkingDaysAsync(staffId.ToEnumerable(), workingDays, overallSettings, isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<WorkingDayCalculationBaseDto> workingDayCalculationBases)> GetEvaluatedWorkingDaysWithCalculationBasesAsync(long staffId,
            IDateFrame workingDays, OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            return GetEvaluatedWorkingDaysWithCalculationBasesAsync(staffId.ToEnumerable(), workingDays, overallSettings, isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(long staffId, CalculationMonthDto calculationMonth,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            // A single month is widened to a month range, so it takes the month definition path
            // and returns only days inside the staff member's own month.
            return GetEvaluatedWorkingDaysAsync(staffId.ToEnumerable(), calculationMonth.ToCalculationMonthRange(), overallSettings, isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(long staffId, CalculationMonthRangeDto calculationMonths,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            return GetEvaluatedWorkingDaysAsync(staffId.ToEnumerable(), calculationMonths, overallSettings, isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds, Date workingDay,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            return GetEvaluatedWorkingDaysAsync(staffIds, workingDay.ToDateFrame(), overallSettings, isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public async Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds, IDateFrame workingDays,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            // The calculation bases are computed anyway and discarded here.
            return (await GetEvaluatedWorkingDaysWithCalculationBasesAsync(staffIds, workingDays, overallSettings, isValidatingWorkingDayDefinitions, cancellationToken)).evaluatedWorkingDays;
        }

        public Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<WorkingDayCalculationBaseDto> workingDayCalculationBases)> GetEvaluatedWorkingDaysWithCalculationBasesAsync(IEnumerable<long> staffIds,
            IDateFrame workingDays, OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            // Null staff ids or a null frame fail here. Null settings are replaced by a default
            // settings object, and Distinct keeps an id listed twice from being calculated and
            // returned twice.
            CheckUtils.EnsureNotNull(staffIds, workingDays);

            return CalculateWorkingDaysAsync(staffIds.Distinct().ToList(), workingDays, overallSettings ?? new OverallWorkingDayCalculationCompositionSettingsDto(), isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds, CalculationMonthDto calculationMonth,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            return GetEvaluatedWorkingDaysAsync(staffIds, calculationMonth.ToCalculationMonthRange(), overallSettings, isValidatingWorkingDayDefinitions, cancellationToken);
        }

        public async Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds, CalculationMonthRangeDto calculationMonths,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            // The month definitions are computed anyway and discarded here.
            return (await GetEvaluatedWorkingDaysWithMonthDefinitionsAsync(staffIds, calculationMonths, overallSettings, isValidatingWorkingDayDefinitions, cancellationToken)).evaluatedWorkingDays;
        }

        public async Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<MonthDefinitionDto> monthDefinitions)> GetEvaluatedWorkingDaysWithMonthDefinitionsAsync(IEnumerable<long> staffIds,
            CalculationMonthRangeDto calculationMonths, OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null, bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, calculationMonths);

            IList<long> staffIdList = staffIds.Distinct().ToList();
            // Month definitions decide the frame below, so they are loaded for the distinct staff
            // ids before anything is calculated.
            IList<MonthDefinitionDto> monthDefinitions = (await contractAnalysisCore.GetMonthDefinitionsAsync(calculationMonths, staffIdList, cancellationToken)).ToList();
            // When no staff member has a month in the range, nothing is calculated. The empty list
            // of definitions is still returned next to the empty days.
            if (monthDefinitions.Empty())
            {
                return (Enumerable.Empty<EvaluatedWorkingDayDto>(), monthDefinitions);
            }

            // The months of the staff members may be shifted against each other, so one frame
            // covering all of them is calculated and each staff member keeps only the days of its
            // own months.
            IDateFrame workingDays = new DateFrame(monthDefinitions.Min(x => x.FirstDayOfMonth), monthDefinitions.Max(x => x.LastDayOfMonth));
            // Example: staff A has a month from the 1st to the 31st and staff B one from the 15th
            // to the 14th of the next month. The frame then runs from the 1st to the next month's
            // 14th. A keeps only the 1st to the 31st, and B keeps the 15th to the 14th.
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = (await CalculateWorkingDaysAsync(staffIdList, workingDays, overallSettings ?? new OverallWorkingDayCalculationCompositionSettingsDto(),
                    isValidatingWorkingDayDefinitions, cancellationToken)).evaluatedWorkingDays
                .Where(evaluatedWorkingDay => monthDefinitions.Any(monthDefinition => monthDefinition.StaffId == evaluatedWorkingDay.StaffId && monthDefinition.IsDateInside(evaluatedWorkingDay.Date)))
                .ToList();

            return (evaluatedWorkingDays, monthDefinitions);
        }

        #endregion

        #region Composition

        /// <summary>
        /// Evaluates the working days of the given staff members in the given frame. The result is
        /// ordered by staff member (in the given order) and date and holds one evaluated day and
        /// one calculation base per staff member and day of the frame.
        /// </summary>
        private async Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<WorkingDayCalculationBaseDto> workingDayCalculationBases)> CalculateWorkingDaysAsync(IList<long> staffIds,
            IDateFrame workingDays, OverallWorkingDayCalculationCompositionSettingsDto overallSettings, bool isValidatingWorkingDayDefinitions,
            CancellationToken cancellationToken)
        {
            // An empty staff list returns two empty sequences without loading anything.
            if (staffIds.Empty())
            {
                return (Enumerable.Empty<EvaluatedWorkingDayDto>(), Enumerable.Empty<WorkingDayCalculationBaseDto>());
            }

            // The month definitions can only be determined from the working days of all dates the
            // months may cover, so those are loaded once and also serve the calculation itself.
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitionsOfPossibleDates = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffIds,
                contractAnalysisCore.GetPossibleDatesOfCalculationMonths(workingDays), cancellationToken);
            // Months are derived in memory from the definitions loaded above, with no further
            // query.
            IList<MonthDefinitionDto> monthDefinitions = contractAnalysisCore.GetMonthDefinitionsOfWorkingDays(workingDays, workingDayDefinitionsOfPossibleDates).ToList();

            // calculatedWorkingDays may start earlier than the request. workingDays stays the
            // requested frame, which decides what is validated and what is returned.
            IDateFrame calculatedWorkingDays = workingDays;
            CalculationTimeAccountCorrectionsDto timeAccountCorrections = await timeAccountCorrectionCore.GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(staffIds, workingDays, cancellationToken);
            // The included overtime of a day depends on all days of its month before it, so with
            // such a correction in the frame the calculation starts at the first day of the month.
            if (timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections?.Any() == true)
            {
                // Example: the request covers the 10th to the 20th and a month runs from the 1st
                // to the 31st. The minimum of the 1st and the 10th is the 1st, so the calculation
                // covers the 1st to the 20th. Concatenating the requested first date keeps Min
                // from failing when no month holds that date; in that case the frame is not
                // extended. The earliest month start over all staff members is used.
                Date firstDayOfMonth = monthDefinitions.Where(x => x.IsDateInside(workingDays.FirstDate)).Select(x => x.FirstDayOfMonth)
                    .Concat(workingDays.FirstDate.ToEnumerable()).Min();
                if (firstDayOfMonth < workingDays.FirstDate)
                {
                    calculatedWorkingDays = new DateFrame(firstDayOfMonth, workingDays.LastDate);
                    // The first load covered only the requested frame, so the corrections are
                    // loaded again for the longer frame.
                    timeAccountCorrections = await timeAccountCorrectionCore.GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(staffIds, calculatedWorkingDays, cancellationToken);
                }
            }

            // Only definitions inside the calculated frame are evaluated. The possible dates may
            // reach past it on either side.
            IList<WorkingDayDefinitionDto> workingDayDefinitions = workingDayDefinitionsOfPossibleDates.Where(x => calculatedWorkingDays.HasInside(x.Date)).ToList();
            if (isValidatingWorkingDayDefinitions)
            {
                // Only the requested days are validated. Days added in front of them serve only as
                // the basis of the calculation.
                await contractAnalysisCore.CheckWorkingDayDefinitionsAsync(workingDayDefinitions.Where(x => workingDays.HasInside(x.Date)).ToList(), cancellationToken: cancellationToken);
            }

            GlobalEvaluationParametersWrapper globalEvaluationParameters = await globalEvaluationParameterCore.GetGlobalEvaluationParametersAsync(calculatedWorkingDays, cancellationToken);
            // Bookings are loaded for the definitions of the calculated frame, so the days added
            // in front also get their bookings.
            IList<CalculationTimeBookingDto> timeBookings = await GetTimeBookingsAsync(staffIds, workingDayDefinitions, cancellationToken);
            IList<AbsencesOfStaffForAbsenceEvaluationDto> absences = (await absenceCompositionForAbsenceEvaluationCore.GetAbsencesForAbsenceEvaluationAsync(staffIds, calculatedWorkingDays, cancellationToken)).ToList();
            IList<CalculationMandatoryOvertimeDto> mandatoryOvertimes = (await mandatoryOvertimeForCalculationCore.GetCalculationMandatoryOvertimesAsync(staffIds, calculatedWorkingDays, cancellationToken)).ToList();
            // Only the first day takes its previous balance from the stored balances; every later
            // day continues from the balance calculated for the day before.
            IDictionary<long, TimeSpan?> balancesBeforeFirstWorkingDay = await timeAccountBalanceCore.GetBalanceAsync(staffIds, calculatedWorkingDays.FirstDate.ReduceDay(), cancellationToken);
            // The current time is taken once per call, so every generated go booking of this call
            // uses the same instant.
            DateTimeOffset now = DateTimeOffset.Now;

            List<EvaluatedWorkingDayDto> evaluatedWorkingDays = new List<EvaluatedWorkingDayDto>();
            List<WorkingDayCalculationBaseDto> calculationBases = new List<WorkingDayCalculationBaseDto>();

            foreach (long staffId in staffIds)
            {
                IList<MonthDefinitionDto> monthDefinitionsOfStaff = monthDefinitions.Where(x => x.StaffId == staffId).ToList();
                IList<CalculationTimeBookingDto> timeBookingsOfStaff = timeBookings.Where(x => x.StaffId == staffId).ToList();
                AbsencesOfStaffForAbsenceEvaluationDto absencesOfStaff = absences.FirstOrDefault(x => x.StaffId == staffId);
                IList<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfStaff = new List<EvaluatedWorkingDayDto>();
                // A staff member missing from the stored balances starts with a null previous
                // balance.
                balancesBeforeFirstWorkingDay.TryGetValue(staffId, out TimeSpan? balanceOfPreviousWorkingDay);

                // Date order is required: each day takes the previous day's balance and the days
                // already evaluated in its month.
                foreach (WorkingDayDefinitionDto workingDayDefinition in workingDayDefinitions.Where(x => x.StaffId == staffId).OrderBy(x => x.Date))
                {
                    // The loop does not await anything, so cancellation is checked explicitly once
                    // per day.
                    cancellationToken.ThrowIfCancellationRequested();

                    Date date = workingDayDefinition.Date;
                    // The day's month may be null when the date lies in none of the staff member's
                    // months. Such a day then gets no previous days of the month.
                    MonthDefinitionDto monthDefinition = monthDefinitionsOfStaff.FirstOrDefault(x => x.IsDateInside(date));

                    // Every input is narrowed to this staff member and date. A missing collection
                    // or a missing global parameter set becomes an empty default, so the
                    // calculation does not receive null for these. The fixed correction and the
                    // auto included overtime correction use SingleOrDefault. Two of either kind
                    // for the same staff member and day throw InvalidOperationException here,
                    // before CalculateWorkingDay catches anything, and that stops the whole
                    // calculation.
                    WorkingDayCalculationBaseDto calculationBase = new WorkingDayCalculationBaseDto
                    {
                        Date = date,
                        StaffId = staffId,
                        GlobalEvaluationParameters = globalEvaluationParameters.GetGlobalEvaluationParameters(date) ?? new GlobalEvaluationParametersDto(),
                        WorkingDayDefinition = workingDayDefinition,
                        TimeBookings = GetTimeBookingsOfWorkingDay(workingDayDefinition, timeBookingsOfStaff, overallSettings, now),
                        // The bookings of a day are those inside its validity time period, which is
                        // therefore the frame their times are evaluated in.
                        BookingTimeFrames = workingDayDefinition.IsValidityTimePeriodAvailable ? workingDayDefinition.ValidityTimePeriod.ToEnumerable().ToList() : new List<ITimeFrame>(),
                        AbsencesForAbsenceEvaluation = absencesOfStaff?.AbsencesForWorkingDays.FirstOrDefault(x => x.WorkingDay == date)?.Absences.ToList() ?? new List<AbsenceDto>(),
                        VariableTimeAccountCorrections = timeAccountCorrections.VariableTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<CalculationVariableTimeAccountCorrectionDto>(),
                        FixedTimeAccountCorrection = timeAccountCorrections.FixedTimeAccountCorrections?.SingleOrDefault(x => x.StaffId == staffId && x.WorkingDay == date),
                        AutoVariableTimeAccountCorrections = timeAccountCorrections.AutoVariableTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<CalculationAutoVariableTimeAccountCorrectionDto>(),
                        AutoFixedTimeAccountCorrections = timeAccountCorrections.AutoFixedTimeAccountCorrections?.Where(x => x.StaffId == staffId && x.WorkingDay == date).ToList() ?? new List<CalculationAutoFixedTimeAccountCorrectionDto>(),
                        AutoIncludedOvertimeTimeAccountCorrection = timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections?.SingleOrDefault(x => x.StaffId == staffId && x.WorkingDay == date),
                        ValidityTimePeriod = workingDayDefinition.ValidityTimePeriod,
                        BalanceOfPreviousWorkingDay = balanceOfPreviousWorkingDay,
                        IsEvaluatingBreaksDependently = overallSettings.IsEvaluatingBreaksDependently,
                        MandatoryOvertimes = mandatoryOvertimes.Where(x => x.StaffId == staffId && x.WorkingDays.HasInside(date)).ToList(),
                        MonthDefinition = monthDefinition,
                        PreviousEvaluatedWorkingDaysOfMonth = monthDefinition == null
                            ? new List<EvaluatedWorkingDayDto>()
                            : evaluatedWorkingDaysOfStaff.Where(x => monthDefinition.IsDateInside(x.Date)).ToList()
                    };

                    // The balance is carried on even when it is null. A failed day leaves the next
                    // day with no previous balance.
                    EvaluatedWorkingDayDto evaluatedWorkingDay = CalculateWorkingDay(calculationBase);
                    balanceOfPreviousWorkingDay = evaluatedWorkingDay.Balance;

                    // The day is added to the staff member's list before the next iteration, so
                    // later days of the same month see it among the previous days of the month.
                    evaluatedWorkingDaysOfStaff.Add(evaluatedWorkingDay);
                    // Bases are collected across all staff members in the same order as the
                    // evaluated days, so the two lists stay aligned after the final filter.
                    calculationBases.Add(calculationBase);
                }

                // Days are appended per staff member, so the result is grouped by staff in the
                // order of the staff id list.
                evaluatedWorkingDays.AddRange(evaluatedWorkingDaysOfStaff);
            }

            // Days before the requested frame were only calculated as the basis of the requested
            // ones.
            return (evaluatedWorkingDays.Where(x => workingDays.HasInside(x.Date)).ToList(),
                calculationBases.Where(x => workingDays.HasInside(x.Date)).ToList());
        }

        /// <summary>
        /// A day whose evaluation fails is marked with <see cref="WorkingDayValidityType.EvaluationFailed"/>
        /// instead of failing all other days; it gets neither an evaluation nor a balance, so the
        /// balances of the following days stay open as well.
        /// </summary>
        private EvaluatedWorkingDayDto CalculateWorkingDay(WorkingDayCalculationBaseDto calculationBase)
        {
            try
            {
                // Each day is evaluated on its own. An exception affects only this day and does
                // not cancel the loop.
                return fullWorkingDayCalculationCore.CalculateWorkingDay(calculationBase);
            }
            catch (Exception exception)
            {
                logger.Error($"calculation of {calculationBase.WorkingDayDefinition} failed", exception);

                // This changes the definition object shared with the calculation base. The
                // returned calculation bases therefore also show EvaluationFailed for this day.
                calculationBase.WorkingDayDefinition.Validity = WorkingDayValidityType.EvaluationFailed;
                // The failed day is built from its definition alone and gets only the validity
                // details for EvaluationFailed.
                return new EvaluatedWorkingDayDto(calculationBase.WorkingDayDefinition)
                {
                    ValidityDetails = workingDayCalculationCore.CalculateValidityDetails(WorkingDayValidityType.EvaluationFailed)
                };
            }
        }

        /// <summary>
        /// Loads the bookings of all staff members in one query, covering the validity time periods
        /// of all given working days.
        /// </summary>
        private async Task<IList<CalculationTimeBookingDto>> GetTimeBookingsAsync(IList<long> staffIds, IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions,
            CancellationToken cancellationToken)
        {
            // Days without a validity time period cannot hold bookings. When none of the days has
            // one, the query is skipped.
            IList<WorkingDayDefinitionDto> workingDayDefinitionsWithValidityTimePeriod = workingDayDefinitions.Where(x => x.IsValidityTimePeriodAvailable).ToList();
            if (workingDayDefinitionsWithValidityTimePeriod.Empty())
            {
                return new List<CalculationTimeBookingDto>();
            }

            // One interval runs from the earliest adjusted start to the latest adjusted end over
            // all staff members and days. Example: starts of day 1 at 05:00 and day 2 at 05:00,
            // ends of day 1 at 23:00 and day 2 at 02:00 of day 3. This gives day 1 05:00 to day 3
            // 02:00. Gaps between days are loaded as well and filtered out per day later.
            ITimeFrame interval = new TimeFrame(workingDayDefinitionsWithValidityTimePeriod.Min(x => x.AdjustedStartOfWorkingDay),
                workingDayDefinitionsWithValidityTimePeriod.Max(x => x.AdjustedEndOfWorkingDay));

            return (await getTimeBookingCore.GetCalculationTimeBookingsAsync(interval, staffIds, cancellationToken)).ToList();
        }

        /// <summary>
        /// Picks the bookings inside the validity time period of the working day. When asked to,
        /// a current working day whose bookings end in working time gets a generated go booking at
        /// the current minute, so the time worked up to now is evaluated.
        /// </summary>
        private IEnumerable<CalculationTimeBookingDto> GetTimeBookingsOfWorkingDay(WorkingDayDefinitionDto workingDayDefinition, IEnumerable<CalculationTimeBookingDto> timeBookingsOfStaff,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings, DateTimeOffset now)
        {
            // A day without a validity time period gets no bookings. It is also never given a
            // generated go booking.
            if (!workingDayDefinition.IsValidityTimePeriodAvailable)
            {
                return new List<CalculationTimeBookingDto>();
            }

            ITimeFrame validityTimePeriod = workingDayDefinition.ValidityTimePeriod;
            // A booking belongs to the day whose validity time period holds its calculation
            // timestamp. Sorting by timestamp makes Last the latest booking, which the check below
            // relies on.
            List<CalculationTimeBookingDto> timeBookingsOfWorkingDay = timeBookingsOfStaff
                .Where(x => validityTimePeriod.HasInside(x.CalculationTimestamp.DateTime))
                .OrderBy(x => x.CalculationTimestamp)
                .ToList();

            // A go booking is generated only when the settings ask for it, the day is the current
            // working day and it already has at least one booking.
            if (overallSettings.IsGeneratingMissingGoBookingOnCurrentWorkingDay &&
                workingDayDefinition.ChronologicalState == WorkingDayChronologicalStateType.CurrentWorkingDay &&
                timeBookingsOfWorkingDay.Any())
            {
                // The status is derived from the booking types in time order, starting from
                // Unknown.
                WorkingTimeStatusType workingTimeStatus = workingTimeStatusCalculationCore.CalculateWorkingStatus(WorkingTimeStatusType.Unknown, timeBookingsOfWorkingDay.Select(x => x.BookingType));
                DateTimeOffset timestampOfGeneratedGoBooking = now.ToCalculationTimestamp();
                // Example: with a come booking at 08:00 and now at 12:30, a go at 12:30 is added.
                // When the latest booking is not earlier than the current calculation timestamp,
                // or the status is not working time, nothing is added.
                if (workingTimeStatus == WorkingTimeStatusType.WorkingTime && timestampOfGeneratedGoBooking > timeBookingsOfWorkingDay.Last().CalculationTimestamp)
                {
                    // The generated booking has no id and exists only in this calculation. Its
                    // origin Generated tells it apart from stored bookings.
                    timeBookingsOfWorkingDay.Add(new CalculationTimeBookingDto
                    {
                        StaffId = workingDayDefinition.StaffId,
                        BookingType = BookingType.Go,
                        CalculationTimestamp = timestampOfGeneratedGoBooking,
                        Origin = BookingOriginType.Generated
                    });
                }
            }

            // The list is sorted and may end with the generated go booking.
            return timeBookingsOfWorkingDay;
        }

        #endregion
    }
}
