/*
 * Builds absence evaluations for staff: month lists of absences with credited hours and optional
 * allocated-time shares, the same figures regrouped per staff member, day-by-day views of one
 * staff member's month or year, and an absence organizer over up to 12 calendar months. Most paths
 * start from evaluated working days of the working-day composition core. Each day is turned into
 * per-cause, per-base-source figures, and these are merged into one processing object per absence
 * base source. Contract, holiday and working-day calculation cores are then asked again for
 * allocated time, holiday appraisals and validity flags per day. The organizer also chains leave
 * balances from month to month, so each month's residual leave depends on the month before it.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Absence.Evaluation
{
    /// <summary>
    /// Its only state is the readonly set of injected cores plus a static logger, so each call
    /// loads its own staff, working-day, holiday and leave data and keeps nothing between calls.
    /// Most public entry points first resolve staff ids (one id, all staff, or a group's members)
    /// and then pass a plain id sequence to a private worker.
    /// </summary>
    public class AbsenceEvaluationProcessingCore : IAbsenceEvaluationProcessingCore
    {

        /// <summary>
        /// Written to only when an organizer day carries a validity value that the attendance
        /// relevance switch does not list; that value is logged as a warning and still counted as
        /// relevant.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<AbsenceEvaluationProcessingCore>();

        /// <summary>
        /// Serves two roles: the organizer rejects month ranges with more than 12 entries, and the
        /// yearly evaluation casts the same 12 to YearMonth to end its range that starts at
        /// January. Changing it alters both.
        /// </summary>
        private const int maximalSupportedMonthsForAbsenceOrganizer = 12;


        /// <summary>
        /// Source of the evaluated working days for every loading path here, either together with
        /// month definitions or for a plain date frame.
        /// </summary>
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;

        private readonly IContractCore contractCore;

        /// <summary>
        /// Supplies a staff member's month definitions, either one or per calculation month, and
        /// the per-day working-day definitions that carry contract, relevant work schedule and
        /// validity.
        /// </summary>
        private readonly IContractAnalysisCore contractAnalysisCore;

        /// <summary>
        /// Returns holiday appraisals keyed by date for a staff member and date frame; the code
        /// here handles dates that have no key in that dictionary.
        /// </summary>
        private readonly IHolidayCore holidayCore;

        /// <summary>
        /// Turns a day's holiday appraisals, schedule and contract settings into allocated time in
        /// steps: holiday evaluation, holiday appraisal type, allocated time ratio appraisal, then
        /// that ratio applied to the scheduled allocated time.
        /// </summary>
        private readonly IWorkingDayCalculationCore workingDayCalculationCore;

        /// <summary>
        /// Resolves staff DTOs by id and, when no staff id is given, the ids of all staff.
        /// </summary>
        private readonly IStaffCore staffCore;

        /// <summary>
        /// Resolves group members as assigned at the current moment, not as assigned in the
        /// evaluated months.
        /// </summary>
        private readonly IStaffGroupCoreBase staffGroupCoreBase;

        /// <summary>
        /// Provides per staff member and year the leave entitlement and usage figures that seed the
        /// organizer's leave chain.
        /// </summary>
        private readonly ILeaveCore leaveCore;

        /// <summary>
        /// Sums leave days from per-day absence evaluations over a date frame and computes residual
        /// leave from entitlement and usage figures.
        /// </summary>
        private readonly ILeaveCalculationCore leaveCalculationCore;


        /// <summary>
        /// Only stores the collaborators; no argument is checked for null here, so a missing
        /// dependency fails at its first use.
        /// </summary>
        public AbsenceEvaluationProcessingCore(IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore
                                                , IContractCore contractCore
                                                , IContractAnalysisCore contractAnalysisCore
                                                , IHolidayCore holidayCore
                                                , IWorkingDayCalculationCore workingDayCalculationCore
                                                , IStaffCore staffCore
                                                , IStaffGroupCoreBase staffGroupCoreBase
                                                , ILeaveCore leaveCore
                                                , ILeaveCalculationCore leaveCalculationCore)
        {
            this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            this.contractCore = contractCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.holidayCore = holidayCore;
            this.workingDayCalculationCore = workingDayCalculationCore;
            this.staffCore = staffCore;
            this.staffGroupCoreBase = staffGroupCoreBase;
            this.leaveCore = leaveCore;
            this.leaveCalculationCore = leaveCalculationCore;
        }

        /// <summary>
        /// Returns one list per calculation month of the range, each holding converted day
        /// evaluations of all given staff. Days are placed by month definition, not by calendar
        /// month: each day goes to the first of its staff member's month definitions containing its
        /// date, and that definition is mapped back to the calculation month with the same Year and
        /// YearMonth. The dictionary is filled from the range beforehand, so a month without days
        /// keeps an empty list.
        /// </summary>
        private async Task<IDictionary<CalculationMonthDto, IList<AbsenceEvaluationOfWorkingDayForProcessingDto>>>
            GetEvaluatedAbsencesInCalculationMonthsAsync(CalculationMonthRangeDto calculationMonths, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // get necessary information
            var staffDtos = await staffCore.GetStaffAsync(staffIds, cancellationToken);

            // get evaluated working days with month definition
            (IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<MonthDefinitionDto> monthDefinitions) =
                await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysWithMonthDefinitionsAsync(staffIds, calculationMonths, null, false, cancellationToken);

            // Grouped once so each staff member's days can be found by id in the loop below; a
            // staff member without evaluated days has no group here.
            var evaluatedWorkingDaysOfStaff = evaluatedWorkingDays.ToLookup(evaluatedWorkingDay => evaluatedWorkingDay.StaffId);


            // generate evaluation of absences dtos: staffId to CalculationMonth -> EvaluationOfAbsencesOfSingleWorkingDayDto[]
            IDictionary<CalculationMonthDto, IList<AbsenceEvaluationOfWorkingDayForProcessingDto>> evaluatedAbsencesPerCalculationMonths =
                calculationMonths.ToDictionary(calculationMonth => calculationMonth, calculationMonth => (IList<AbsenceEvaluationOfWorkingDayForProcessingDto>) new List<AbsenceEvaluationOfWorkingDayForProcessingDto>());
            // Staff are driven by their month definitions, so a staff member who has days but no
            // month definition contributes nothing to the result.
            foreach (var monthDefinitionOfStaff in monthDefinitions.ToLookup(x => x.StaffId))
            {
                long staffId = monthDefinitionOfStaff.Key;

                // First throws if the staff query did not return this id, so every staff id that
                // has month definitions must resolve to a StaffDto.
                var staffDto = staffDtos.First(x => x.Id == staffId);
                // Searches the lookup groups by key; the result is null when the staff member has
                // no evaluated days, and the next statement then substitutes an empty sequence.
                var evaluatedWorkingDaysOfSingleStaff = evaluatedWorkingDaysOfStaff.FirstOrDefault(groupedEvaluatedWorkingDays => groupedEvaluatedWorkingDays.Key == staffId);
                
                // Keys each day by the first month definition containing its date; a date covered
                // by none makes First throw. Example: with month definitions for January and
                // February, a day inside the February definition's span is grouped under February,
                // whatever its calendar month is.
                var monthDefinitionOfStaffPerEvaluatedWorkingDay = (evaluatedWorkingDaysOfSingleStaff == null 
                                                                    ? Enumerable.Empty<EvaluatedWorkingDayDto>() 
                                                                    : evaluatedWorkingDaysOfSingleStaff)
                                                                        .ToLookup(evaluatedWorkingDay => monthDefinitionOfStaff.First(monthDefinition => monthDefinition.IsDateInside(evaluatedWorkingDay.Date)));
                foreach (var evaluatedWorkingDaysOfStaffInSingleMonthDefinition in monthDefinitionOfStaffPerEvaluatedWorkingDay)
                {
                    // Every day of this group is converted with the same StaffDto, so all
                    // converted days of one staff member share that staff reference.
                    IList<AbsenceEvaluationOfWorkingDayForProcessingDto> evaluatedAbsencesOfMonthDefinition = evaluatedWorkingDaysOfStaffInSingleMonthDefinition.Select(evaluatedWorkingDay => ConvertToEvaluationOfAbsencesOfSingleWorkingDayDto(evaluatedWorkingDay, staffDto)).ToList();
                    var monthDefinition = evaluatedWorkingDaysOfStaffInSingleMonthDefinition.Key;

                    // Maps the month definition back to a requested calculation month; First
                    // throws if a definition lies outside the range, so the month definitions
                    // returned for the range must match its months.
                    var calculationMonth = calculationMonths.First(x => x.Year == monthDefinition.Year && x.YearMonth == monthDefinition.Month);
                    // Days of several staff members accumulate in the same month's list, in the
                    // order the staff groups and month definitions are enumerated.
                    evaluatedAbsencesPerCalculationMonths[calculationMonth].AddRange(evaluatedAbsencesOfMonthDefinition);
                }
            }

            return evaluatedAbsencesPerCalculationMonths;
        }

        /// <summary>
        /// Loads evaluated days for the date frame and converts each with its staff member's DTO.
        /// Single throws if a day's staff id is missing from the staff query or returned twice. No
        /// month definitions are involved here; days keep the order in which the composition core
        /// returns them.
        /// </summary>
        private async Task<IList<AbsenceEvaluationOfWorkingDayForProcessingDto>> GetEvaluatedAbsencesForWorkingDaysAsync(IDateFrame dateRangeOfAbsences, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // get necessary information
            var staff = await staffCore.GetStaffAsync(staffIds, cancellationToken);

            return (await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, dateRangeOfAbsences, null, false, cancellationToken))
                    .Select(evaluatedWorkingDay => ConvertToEvaluationOfAbsencesOfSingleWorkingDayDto(evaluatedWorkingDay, staff.Single(s => s.Id == evaluatedWorkingDay.StaffId))).ToList();
        }

        /// <summary>
        /// Flattens one evaluated day into a dictionary from absence cause to per-base-source
        /// figures. Several absences with the same cause on one day share one entry but stay apart
        /// by base source. A day without Evaluation yields an empty dictionary and zero summed
        /// credited time.
        /// </summary>
        private static AbsenceEvaluationOfWorkingDayForProcessingDto ConvertToEvaluationOfAbsencesOfSingleWorkingDayDto(EvaluatedWorkingDayDto evaluatedWorkingDay, StaffDto staff)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDay, staff);

            // Keys are the cause objects as delivered, so grouping here relies on
            // MinimumAbsenceCauseDto equality; the aggregation across days further down groups by
            // cause Id instead.
            IDictionary<MinimumAbsenceCauseDto, EvaluationOfAbsencesForProcessingDto> evaluatedAbsences = new Dictionary<MinimumAbsenceCauseDto, EvaluationOfAbsencesForProcessingDto>();

            foreach (EvaluatedAbsenceDto evaluatedAbsence in evaluatedWorkingDay.Evaluation?.AbsenceEvaluation.EvaluatedAbsences ?? Enumerable.Empty<EvaluatedAbsenceDto>())
            {
                // The first absence of a cause on this day creates its entry; later absences of
                // the same cause on the same day write into that entry.
                if(!evaluatedAbsences.ContainsKey(evaluatedAbsence.Absence.AbsenceCause))
                {
                    evaluatedAbsences.Add(evaluatedAbsence.Absence.AbsenceCause, new EvaluationOfAbsencesForProcessingDto());
                }

                EvaluationOfAbsencesForProcessingDto evaluationOfAbsencesForProcessing = evaluatedAbsences[evaluatedAbsence.Absence.AbsenceCause];
                // Identifies the absence by type, absence id, this staff member and the absence's
                // first and last day. The same absence on another day produces a source with the
                // same values, which the later merging by base source relies on.
                AbsenceCalculationBaseSourceDto absenceCalculationBaseSource = GenerateAbsenceCalculationBaseSource(evaluatedAbsence, staff.Id);

                evaluationOfAbsencesForProcessing.AddCreditedHoursForAbsenceCause(absenceCalculationBaseSource, evaluatedAbsence.CreditedHours);
                evaluationOfAbsencesForProcessing.AddDayEvaluationForAbsenceCause(absenceCalculationBaseSource, evaluatedAbsence.DayEvaluation);
            }

            // The day's validity travels as ReasonOfWorkingDayInvalidity so later steps can build
            // invalid time ranges per absence.
            return new AbsenceEvaluationOfWorkingDayForProcessingDto
            {
                WorkingDay = evaluatedWorkingDay.Date,
                Staff = staff,

                ReasonOfWorkingDayInvalidity = evaluatedWorkingDay.Validity,

                SummedCreditedTime = evaluatedWorkingDay.Evaluation?.AbsenceEvaluation.TotalCreditedTime ?? TimeSpan.Zero,
                EvaluatedAbsences = evaluatedAbsences,
            };
        }

        /// <summary>
        /// Base source identity for one absence as seen by one staff member. Because staffId comes
        /// from the evaluated day, a group absence produces a separate source per staff member, so
        /// its credited hours are merged per person, not across the group.
        /// </summary>
        private static AbsenceCalculationBaseSourceDto GenerateAbsenceCalculationBaseSource(EvaluatedAbsenceDto evaluatedAbsence, long staffId)
        {
            CheckUtils.EnsureNotNull(evaluatedAbsence);

            AbsenceCalculationBaseSourceType absenceCalculationBaseSourceType;
            // Only staff and group absences map to a base source type. Any other absence type
            // throws NotSupportedException.
            switch (evaluatedAbsence.Absence.GetAbsenceType())
            {
                case AbsenceType.StaffAbsence:
                    absenceCalculationBaseSourceType = AbsenceCalculationBaseSourceType.StaffAbsence;
                    break;
                case AbsenceType.GroupAbsence:
                    absenceCalculationBaseSourceType = AbsenceCalculationBaseSourceType.GroupAbsence;
                    break;
                default:
                    throw new NotSupportedException();
            }

            return new AbsenceCalculationBaseSourceDto(absenceCalculationBaseSourceType
                                                        , evaluatedAbsence.Absence.Id
                                                        , staffId
                                                        , evaluatedAbsence.Absence.FirstDayOfAbsence
                                                        , evaluatedAbsence.Absence.LastDayOfAbsence);
        }


        /// <summary>
        /// Runs for a single staff member when staffId is given, otherwise for every id returned by
        /// the staff core. Example: staffId 7 evaluates the sequence [7]; null evaluates all ids
        /// from GetIdsOfStaffAsync(true).
        /// </summary>
        public async Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursDto>>
            GetEvaluatedAbsencesWithCreditedHoursAsync(CalculationMonthRangeDto months
                                                        , long? staffId = null
                                                        , bool isGeneratingAllocatedTimeStatistics = false
                                                        , bool isConsideringInformativeAbsences = true
                                                        , CancellationToken cancellationToken = default)
        {
            if (staffId.HasValue)
            {
                return await GetEvaluatedAbsencesWithCreditedHoursAsync(months, new[] { staffId.Value }, isGeneratingAllocatedTimeStatistics, cancellationToken);
            }

            var allStaffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await GetEvaluatedAbsencesWithCreditedHoursAsync(months, allStaffIds, isGeneratingAllocatedTimeStatistics, cancellationToken);
        }
        
        /// <summary>
        /// Group members are taken as assigned at ItensoDateUtils.Now, so someone who left the
        /// group before today is not included, even for past months, while current members are
        /// evaluated for every month of the range.
        /// </summary>
        public virtual async Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursDto>>
            GetEvaluatedAbsencesWithCreditedHoursForStaffOfStaffGroupAsync(CalculationMonthRangeDto months
                                                                            , long staffGroupId
                                                                            , bool isGeneratingAllocatedTimeStatistics = false
                                                                            , bool isConsideringInformativeAbsences = true
                                                                            , CancellationToken cancellationToken = default)
        {
            IEnumerable<long> staffIdsOfStaffGroup = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
            return await GetEvaluatedAbsencesWithCreditedHoursAsync(months, staffIdsOfStaffGroup, isGeneratingAllocatedTimeStatistics, cancellationToken);
        }

        /// <summary>
        /// Produces one result per month, in GetCalculationMonths order. Each result carries the
        /// merged absences of all given staff with zero-credit absences removed, the credited hours
        /// per absence cause summed over all days and staff, and, on request, allocated-time
        /// statistics. Results are created before they are filled, so the output order follows the
        /// range, not the dictionary.
        /// </summary>
        private async Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursDto>>
            GetEvaluatedAbsencesWithCreditedHoursAsync(CalculationMonthRangeDto months
                                                        , IEnumerable<long> staffIds
                                                        , bool isGeneratingAllocatedTimeStatistics = false
                                                        , CancellationToken cancellationToken = default)
        {
            IDictionary<CalculationMonthDto, IList<AbsenceEvaluationOfWorkingDayForProcessingDto>> evaluatedAbsencesInCalculationMonths
                = await GetEvaluatedAbsencesInCalculationMonthsAsync(months, staffIds, cancellationToken);

            IList<EvaluatedAbsencesInMonthWithCreditedHoursDto> evaluatedAbsencesInMonthWithCreditedHours = new List<EvaluatedAbsencesInMonthWithCreditedHoursDto>();
            foreach (CalculationMonthDto calculationMonth in months.GetCalculationMonths())
            {
                evaluatedAbsencesInMonthWithCreditedHours.Add(new EvaluatedAbsencesInMonthWithCreditedHoursDto
                {
                    Month = new Month(calculationMonth.Year, calculationMonth.YearMonth),
                });
            }

            // Single matches by Year and YearMonth, so each dictionary key must match exactly one
            // prepared month; a key that GetCalculationMonths does not produce makes it throw.
            foreach (CalculationMonthDto calculationMonth in evaluatedAbsencesInCalculationMonths.Keys)
            {
                IList<AbsenceEvaluationOfWorkingDayForProcessingDto> evaluatedAbsencesOfWorkingDays = evaluatedAbsencesInCalculationMonths[calculationMonth];
                EvaluatedAbsencesInMonthWithCreditedHoursDto evaluatedAbsencesInMonthWithCreditedHour = evaluatedAbsencesInMonthWithCreditedHours.Single(x => x.Month.Year == calculationMonth.Year && x.Month.YearMonth == calculationMonth.YearMonth);

                // Merges the days of all staff members in this month into one list of absences,
                // each with its credited hours summed over the month's days; the default filter
                // drops absences without credited time.
                IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsences = GenerateEvaluatedAbsencesFromEvaluationOfAbsencesOfSingleWorkingDays(evaluatedAbsencesOfWorkingDays);
                evaluatedAbsencesInMonthWithCreditedHour.EvaluatedAbsences = evaluatedAbsences;


                IList<CreditedHoursForAbsencesOfAbsenceCauseDto> creditedHoursForAbsencesOfAbsenceCauses = new List<CreditedHoursForAbsencesOfAbsenceCauseDto>();
                // Groups by cause Id rather than by cause object, so equal ids that arrive as
                // different instances are summed together, and the first entry's cause object
                // stands for the group. Example: cause 5 with 8h for one staff member and 4h for
                // another gives one entry of 12h.
                foreach(var evaluationOfAbsencesGroupedByAbsenceCause in evaluatedAbsencesOfWorkingDays.SelectMany(x => x.EvaluatedAbsences)
                                                                                                        .ToLookup(x => x.Key.Id))
                {
                    // Ticks are summed as a long, and ToTimeSpan turns the tick total back into a
                    // TimeSpan.
                    TimeSpan creditedTimeOfEvaluatedAbsences = evaluationOfAbsencesGroupedByAbsenceCause.Sum(x => x.Value.TotalCreditedHours.Ticks).ToTimeSpan();
                    creditedHoursForAbsencesOfAbsenceCauses.Add(new CreditedHoursForAbsencesOfAbsenceCauseDto { AbsenceCause = evaluationOfAbsencesGroupedByAbsenceCause.First().Key, CreditedHours = creditedTimeOfEvaluatedAbsences });
                }
                evaluatedAbsencesInMonthWithCreditedHour.CreditedHoursForAbsencesOfAbsenceCauses = creditedHoursForAbsencesOfAbsenceCauses;

                // Runs once per month and reloads contract and holiday data for every staff member
                // each time, so its cost grows with months times staff.
                if (isGeneratingAllocatedTimeStatistics)
                {
                    // Beachte, dass man die AllocatedTime z.B. zum Monat Februar an der Sollzeit des Monats Februar in Relation setzt.
                    // Falls aber also der Februarstart an einem Montag beginnt und der letzte Sonntag des Januarmonats somit noch
                    // im Februarmonat liegt, so wird dieser letzte Sonntag des Januarmonats aber als nicht abgebildet werden können.
                    // Das passt aber sehr gut so für die 'Abwesenheiten in Prozent', denn man arbeitet an diesem Tag sowieso nicht.
                    evaluatedAbsencesInMonthWithCreditedHour.AllocatedTimeStatistics = await CalculateAllocatedTimeStatisticsForEvaluatedAbsencesInMonthWithCreditedHoursAsync(staffIds, calculationMonth, evaluatedAbsencesInMonthWithCreditedHour.CreditedHoursForAbsencesOfAbsenceCauses, cancellationToken);
                }
            }

            return evaluatedAbsencesInMonthWithCreditedHours;
        }


        /// <summary>
        /// Merges per-day evaluations into one result per absence base source. It collects the
        /// distinct sources, numbers them from 1 in first-seen order, then walks every day, cause
        /// and source and adds that day's credited hours to the source's result. Staff, cause and
        /// IsFullDayAbsence are overwritten on each visit, so they reflect the last day processed.
        /// Validity ranges are computed once, on the first visit. The result is ordered by FirstDay
        /// and, with the default flag, drops sources that end with zero credited hours.
        /// </summary>
        public IList<EvaluatedAbsenceForProcessingDto> GenerateEvaluatedAbsencesFromEvaluationOfAbsencesOfSingleWorkingDays(IList<AbsenceEvaluationOfWorkingDayForProcessingDto> evaluationOfAbsencesOfSingleWorkingDays, bool isFilteringOutEvaluatedAbsencesWithoutCreditedTime = true)
        {
            // Distinct relies on AbsenceCalculationBaseSourceDto equality; sources with the same
            // type, absence, staff and days must compare equal for a multi-day absence to become a
            // single result.
            IEnumerable<AbsenceCalculationBaseSourceDto> absenceCalculationBaseSources
                = evaluationOfAbsencesOfSingleWorkingDays
                    .SelectMany(x => x.EvaluatedAbsences)
                    .SelectMany(x => x.Value.CreditedHoursPerAbsenceCalculationBaseSource)
                    .Select(x => x.Key)
                    .Distinct();

            IDictionary<AbsenceCalculationBaseSourceDto, EvaluatedAbsenceForProcessingDto> evaluatedAbsencesForProcessingByAbsenceCalculationBaseSources = new Dictionary<AbsenceCalculationBaseSourceDto, EvaluatedAbsenceForProcessingDto>();

            // Ids restart at 1 on every call, so they only tell results apart within one returned
            // list.
            int evaluatedAbsenceId = 1;
            foreach (AbsenceCalculationBaseSourceDto absenceCalculationBaseSource in absenceCalculationBaseSources)
            {
                evaluatedAbsencesForProcessingByAbsenceCalculationBaseSources.Add(absenceCalculationBaseSource, new EvaluatedAbsenceForProcessingDto(evaluatedAbsenceId++, absenceCalculationBaseSource));
            }

            IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsencesForProcessing = new List<EvaluatedAbsenceForProcessingDto>();
            foreach (AbsenceEvaluationOfWorkingDayForProcessingDto evaluationOfAbsencesOfSingleWorkingDay in evaluationOfAbsencesOfSingleWorkingDays)
            {
                foreach (MinimumAbsenceCauseDto minimumAbsenceCause in evaluationOfAbsencesOfSingleWorkingDay.EvaluatedAbsences.Keys)
                {
                    EvaluationOfAbsencesForProcessingDto evaluationOfAbsencesForProcessing = evaluationOfAbsencesOfSingleWorkingDay.EvaluatedAbsences[minimumAbsenceCause];
                    foreach (AbsenceCalculationBaseSourceDto absenceCalculationBaseSource in evaluationOfAbsencesForProcessing.CreditedHoursPerAbsenceCalculationBaseSource.Keys)
                    {
                        TimeSpan creditedTimeOfEvaluatedAbsence = evaluationOfAbsencesForProcessing.CreditedHoursPerAbsenceCalculationBaseSource[absenceCalculationBaseSource];

                        // The key is found because every source was registered above from these
                        // same days.
                        EvaluatedAbsenceForProcessingDto evaluatedAbsence = evaluatedAbsencesForProcessingByAbsenceCalculationBaseSources[absenceCalculationBaseSource];
                        evaluatedAbsence.Staff = evaluationOfAbsencesOfSingleWorkingDay.Staff;
                        evaluatedAbsence.AbsenceCause = minimumAbsenceCause;
                        evaluatedAbsence.CreditedHours += creditedTimeOfEvaluatedAbsence;

                        evaluatedAbsence.FirstDay = absenceCalculationBaseSource.FirstDay;
                        evaluatedAbsence.LastDay = absenceCalculationBaseSource.LastDay;

                        // Reads the day evaluation stored under the same source; the indexer
                        // throws if a source has credited hours but no day evaluation, and the
                        // conversion records both for each absence.
                        evaluatedAbsence.IsFullDayAbsence = evaluationOfAbsencesForProcessing.DayEvaluationPerAbsenceCalculationBaseSource[absenceCalculationBaseSource] == AbsenceDayEvaluationResultType.Full;

                        // The search by Id makes validity ranges run once per absence, on the
                        // first day it is met, using all days of the same staff member.
                        if (!evaluatedAbsencesForProcessing.Any(x => x.Id == evaluatedAbsence.Id))
                        {
                            // Passes only the current staff member's days; the helper then narrows
                            // them to the absence's span from first to last day.
                            GetReasonsOfInvalidityAndValidityDetails(evaluationOfAbsencesOfSingleWorkingDays.Where(x => x.Staff.Id == evaluationOfAbsencesOfSingleWorkingDay.Staff.Id), evaluatedAbsence.FirstDay, evaluatedAbsence.LastDay, out IDictionary<ITimeFrame, WorkingDayValidityType> reasonsOfInvalidityForTimeRanges, out IEnumerable<ValidityDetailType> validityDetails);
                            evaluatedAbsence.WorkingDayValidityTypesForTimeRanges = reasonsOfInvalidityForTimeRanges;
                            evaluatedAbsence.ValidityDetails = validityDetails;
                            evaluatedAbsencesForProcessing.Add(evaluatedAbsence);
                        }
                    }
                }
            }

            {   // remove evaluated absences without credited time (because of nonworkingday or holiday)
                // Results are taken from the dictionary, which holds every registered source; the
                // list above holds the same objects and only guards the one-time validity step.
                IEnumerable<EvaluatedAbsenceForProcessingDto> allEvaluatedAbsencesForProcessing = evaluatedAbsencesForProcessingByAbsenceCalculationBaseSources.Values;
                if (isFilteringOutEvaluatedAbsencesWithoutCreditedTime)
                {
                    allEvaluatedAbsencesForProcessing = allEvaluatedAbsencesForProcessing.Where(x => x.CreditedHours > TimeSpan.Zero);
                }
                // OrderBy is stable, so absences with equal FirstDay keep their id order.
                return allEvaluatedAbsencesForProcessing.OrderBy(x => x.FirstDay).ToList();
            }
        }

        /// <summary>
        /// Splits the span from firstDay to lastDay into runs of consecutive days with the same
        /// validity and outputs the runs whose type is neither Valid nor HOLIDAY. A date with no
        /// evaluated day gets the enum's default value. validityDetails holds the holiday detail
        /// when no invalid run was recorded and at least one day in the span is HOLIDAY; otherwise
        /// it is empty.
        /// </summary>
        private static void GetReasonsOfInvalidityAndValidityDetails(IEnumerable<AbsenceEvaluationOfWorkingDayForProcessingDto> evaluationOfAbsencesOfSingleWorkingDays, Date firstDay, Date lastDay, out IDictionary<ITimeFrame, WorkingDayValidityType> reasonsOfInvalidityForTimeRanges, out IEnumerable<ValidityDetailType> validityDetails)
        {

            // ToDictionary throws on a repeated date, so the input may hold at most one day per
            // date; the caller passes the days of one staff member.
            IDictionary<Date, WorkingDayValidityType> reasonsOfInvalidityForWorkingDays = evaluationOfAbsencesOfSingleWorkingDays
                                                                                                .Where(x => x.WorkingDay >= firstDay && x.WorkingDay <= lastDay)
                                                                                                .ToDictionary(x => x.WorkingDay, y => y.ReasonOfWorkingDayInvalidity);

            reasonsOfInvalidityForTimeRanges = new Dictionary<ITimeFrame, WorkingDayValidityType>();

            // No run is open yet; a run opens at the first date whose type differs from the
            // current type, which starts as Valid.
            ITimeRange currentTimeRange = null;
            WorkingDayValidityType reasonOfInvalidityOfCurrentTimeRange = WorkingDayValidityType.Valid;

            // Walks one day at a time up to and including lastDay. When a run closes, currentDate
            // is moved back one day so the increment revisits the same date, which can then open
            // the next run.
            for (var currentDate = firstDay; currentDate < lastDay + TimeSpan.FromDays(1); currentDate += TimeSpan.FromDays(1))
            {
                // SingleOrDefault over the dictionary returns a default pair for a missing date,
                // and that pair's Value is the enum default.
                KeyValuePair<Date, WorkingDayValidityType> reasonOfInvalidityOfWorkingDay = reasonsOfInvalidityForWorkingDays.SingleOrDefault(x => x.Key == currentDate);
                WorkingDayValidityType workingDayReasonOfInvalidity = reasonOfInvalidityOfWorkingDay.Value;
                bool isLastIteration = currentDate == lastDay;

                // A change of type, or reaching lastDay, either opens a run when none is open or
                // closes the open one.
                if (reasonOfInvalidityOfCurrentTimeRange != workingDayReasonOfInvalidity || isLastIteration)
                {
                    if (currentTimeRange == null)
                    {
                        currentTimeRange = new TimeRange { Start = currentDate.DateTime };
                        reasonOfInvalidityOfCurrentTimeRange = workingDayReasonOfInvalidity;
                    }
                    else
                    {
                        // On lastDay the run ends on lastDay itself; otherwise it ends on the day
                        // before currentDate, the last day of the old type. Example: Mon has type
                        // X, Tue and Wed are Valid. Mon opens an X run, Tue closes it as Mon to
                        // Mon and is revisited, Wed as lastDay opens a Valid run, so the result
                        // holds one X range from Mon to Mon.
                        currentTimeRange.End = (currentDate == firstDay || currentDate == lastDay
                                                ? currentDate
                                                : currentDate - TimeSpan.FromDays(1)).DateTime;
                        // Valid and holiday runs are closed but not output.
                        switch (reasonOfInvalidityOfCurrentTimeRange)
                        {
                            case WorkingDayValidityType.Valid:
                            case WorkingDayValidityType.HOLIDAY:
                                // this is a valid time range - no need to add it as reason of invalidity 
                                break;
                            default:
                                reasonsOfInvalidityForTimeRanges.Add(new TimeFrame(currentTimeRange.Start, currentTimeRange.End) as ITimeFrame, reasonOfInvalidityOfCurrentTimeRange);
                                break;
                        }

                        // Resetting to Valid and clearing the run means the revisited date opens a
                        // new run only if its type is not Valid or it is lastDay.
                        reasonOfInvalidityOfCurrentTimeRange = WorkingDayValidityType.Valid;
                        currentTimeRange = null;
                        currentDate -= TimeSpan.FromDays(1);
                    }
                }
            }
            
            // Example: a span with only Valid and HOLIDAY days yields no ranges and the single
            // holiday detail.
            if (!reasonsOfInvalidityForTimeRanges.Any())
            {
                if (reasonsOfInvalidityForWorkingDays.Values.Any(x => x == WorkingDayValidityType.HOLIDAY))
                {
                    validityDetails = new[] { ValidityDetailType.HOLIDAY_BEHAVIOUR_ALLOCATED_TIME_EQUAL_ZERO };
                    return;
                }
            }

            validityDetails = Enumerable.Empty<ValidityDetailType>();
        }
        
        /// <summary>
        /// Sums the allocated time of all given staff, each over their own month definition for
        /// this month, then states each cause's credited hours as a share of that sum. Per day,
        /// schedule and contract settings plus the day's holiday evaluation choose the allocated
        /// time ratio appraisal, which is applied to the scheduled allocated time. OverallRatio is
        /// the sum of the rounded per-cause shares.
        /// </summary>
        private async Task<AllocatedTimeStatisticsOfAbsenceEvaluation> CalculateAllocatedTimeStatisticsForEvaluatedAbsencesInMonthWithCreditedHoursAsync(IEnumerable<long> staffIds, CalculationMonthDto calculationMonth, IEnumerable<CreditedHoursForAbsencesOfAbsenceCauseDto> creditedHoursForAbsenceCauses, CancellationToken cancellationToken = default)
        {
            TimeSpan allocatedTimeOfAllStaffInCalculationMonth = TimeSpan.Zero;
            foreach (long staffId in staffIds)
            {
                // Month definitions are resolved per staff member, so different staff can add
                // different day spans to the same calculation month.
                MonthDefinitionDto monthDefinition = await contractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);

                IDateFrame monthDefinitionAsRangeOfDays = monthDefinition.ToDateFrame();

                IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, monthDefinitionAsRangeOfDays, cancellationToken);
                await contractCore.GetContractAssignmentsOfStaffAsync(staffId, cancellationToken);

                IDictionary<Date, IList<HolidayAppraisal>> holidayAppraisals = await holidayCore.GetHolidayAppraisalsAsync(staffId, monthDefinitionAsRangeOfDays, cancellationToken);

                foreach (var workingDay in monthDefinitionAsRangeOfDays)
                {
                    // Single throws unless the working-day definitions hold exactly one entry for
                    // each date of the month definition.
                    WorkingDayDefinitionDto workingDayDefinition = workingDayDefinitions.Single(x => x.Date == workingDay);
                    HolidayEvaluationDto holidayEvaluation = workingDayCalculationCore.CalculateHolidayEvaluation(workingDay, holidayAppraisals);
                    WorkingDayHolidayAppraisalType workingDayHolidayAppraisalType = workingDayCalculationCore.CalculateWorkingDayHolidayAppraisalType(holidayEvaluation);

                    // A day without relevant schedule counts as non-working, and a missing
                    // contract falls back to not seeing holidays as working days and to
                    // ReduceAllocatedTime.
                    var allocatedTimeRatioAppraisal = workingDayCalculationCore.CalculateAllocatedTimeRatioAppraisal(workingDayDefinition.RelevantWorkSchedule?.IsWorkingDay ?? false
                                                                                                                        , workingDayHolidayAppraisalType
                                                                                                                        , workingDayDefinition.Contract?.IsHolidaySeenAsWorkingDay ?? false
                                                                                                                        , workingDayDefinition.Contract?.CalculationBehaviourOnHolidayAsNonWorkingDay ?? CalculationBehaviourOnHolidayAsNonWorkingDayType.ReduceAllocatedTime);

                    // Invalid days are added too, with the same fallbacks; the monthly day view
                    // instead leaves allocated time null on invalid days.
                    allocatedTimeOfAllStaffInCalculationMonth += workingDayCalculationCore.CalculateAllocatedTimeOfWorkingDay(workingDayDefinition.RelevantWorkSchedule?.AllocatedTime ?? TimeSpan.Zero, allocatedTimeRatioAppraisal);
                }
            }

            AllocatedTimeStatisticsOfAbsenceEvaluation allocatedTimeStatisticsOfAbsenceEvaluation = new AllocatedTimeStatisticsOfAbsenceEvaluation { AllocatedTime = allocatedTimeOfAllStaffInCalculationMonth };

            double overallRatio = 0;
            foreach (var creditedHoursForAbsenceCause in creditedHoursForAbsenceCauses)
            {
                TimeSpan creditedHoursOfAbsenceCause = creditedHoursForAbsenceCause.CreditedHours;
                // Double division of ticks: 12h credited against 160h allocated gives 0.075, a
                // fraction. A zero allocated time yields infinity, or NaN when the credited time
                // is zero as well, instead of an exception.
                double absenceCauseRatioInPercent = (double)creditedHoursOfAbsenceCause.Ticks / (double)allocatedTimeOfAllStaffInCalculationMonth.Ticks;

                // we need to round after every single calculation in order to parallel iteration result of single staff
                absenceCauseRatioInPercent = Math.Round(absenceCauseRatioInPercent, 4);

                // Add throws if two entries share a cause key; the caller builds one entry per
                // cause Id.
                allocatedTimeStatisticsOfAbsenceEvaluation.AbsenceCausesWithRatio.Add(creditedHoursForAbsenceCause.AbsenceCause, absenceCauseRatioInPercent);
                // Rounded values are summed, so OverallRatio can differ from rounding the total:
                // 0.07504 and 0.02504 become 0.075 and 0.025, summing to 0.1 rather than 0.1001.
                overallRatio += absenceCauseRatioInPercent;
            }

            allocatedTimeStatisticsOfAbsenceEvaluation.OverallRatio = overallRatio;

            return allocatedTimeStatisticsOfAbsenceEvaluation;
        }

        /// <summary>
        /// Lets Distinct collapse the per-day entries of one absence. Equals compares the two hash
        /// values, which are built from absence id and absence type only, so entries of one absence
        /// on different days compare equal whatever their credited hours or day evaluation. A null
        /// Absence is hashed as id 0 with the default type.
        /// </summary>
        private class EvaluatedAbsenceEqualityComparer : EqualityComparer<EvaluatedAbsenceDto> 
        {

            public override bool Equals(EvaluatedAbsenceDto first, EvaluatedAbsenceDto second) => this.GetHashCode(first) == this.GetHashCode(second);
            

            public override int GetHashCode(EvaluatedAbsenceDto evaluatedAbsence)
            {
                // unchecked lets the multiply-and-add wrap around on overflow instead of throwing
                // in a checked context.
                int hash = 11;
                hash = unchecked(hash * 23 + (evaluatedAbsence.Absence?.Id ?? 0).GetHashCode());
                return unchecked(hash * 23 + (evaluatedAbsence.Absence?.GetAbsenceType() ?? default(AbsenceType)).GetHashCode());
            }
            
        }
        

        /// <summary>
        /// Resolves staff the same way as the month-level variant, then regroups each month's
        /// absences per staff member.
        /// </summary>
        public async Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto>>
            GetEvaluatedAbsencesWithCreditedHoursSummedUpPerStaffAsync(CalculationMonthRangeDto months
                                                                        , long? staffId = null
                                                                        , bool isGeneratingAllocatedTimeStatistics = false
                                                                        , bool isConsideringInformativeAbsences = true
                                                                        , CancellationToken cancellationToken = default)
        {
            if (staffId.HasValue)
            {
                return await GetEvaluatedAbsencesWithCreditedHoursPerStaffAsync(months, new[] { staffId.Value }, isGeneratingAllocatedTimeStatistics, cancellationToken);
            }

            var allStaffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await GetEvaluatedAbsencesWithCreditedHoursPerStaffAsync(months, allStaffIds, isGeneratingAllocatedTimeStatistics, cancellationToken);
        }

        /// <summary>
        /// Group members as of ItensoDateUtils.Now, as in the month-level group variant.
        /// </summary>
        public virtual async Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto>>
            GetEvaluatedAbsencesWithCreditedHoursSummedUpPerStaffOfStaffGroupAsync(CalculationMonthRangeDto months
                                                                                    , long staffGroupId
                                                                                    , bool isGeneratingAllocatedTimeStatistics = false
                                                                                    , bool isConsideringInformativeAbsences = true
                                                                                    , CancellationToken cancellationToken = default)
        {
            IEnumerable<long> staffIdsOfStaffGroup = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
            return await GetEvaluatedAbsencesWithCreditedHoursPerStaffAsync(months, staffIdsOfStaffGroup, isGeneratingAllocatedTimeStatistics, cancellationToken);
        }

        /// <summary>
        /// Reuses the month-level results and reshapes each month: its merged absences are grouped
        /// by staff id and summed per absence cause Id, while month, cause totals and statistics
        /// are copied unchanged. A staff member appears in a month only if at least one of their
        /// absences got through the zero-credit filter.
        /// </summary>
        private async Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto>>
            GetEvaluatedAbsencesWithCreditedHoursPerStaffAsync(CalculationMonthRangeDto months
                                                                , IEnumerable<long> staffIds
                                                                , bool isGeneratingAllocatedTimeStatistics = false
                                                                , CancellationToken cancellationToken = default)
        {
            IList<EvaluatedAbsencesInMonthWithCreditedHoursDto> evaluatedAbsencesInMonthWithCreditedHoursOfAllStaff = await GetEvaluatedAbsencesWithCreditedHoursAsync(months, staffIds, isGeneratingAllocatedTimeStatistics, cancellationToken);

            IList<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto> evaluatedAbsencesInMonthWithCreditedHoursPerStaff = new List<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto>();
            foreach (EvaluatedAbsencesInMonthWithCreditedHoursDto evaluatedAbsencesInMonth in evaluatedAbsencesInMonthWithCreditedHoursOfAllStaff)
            {
                // Grouping by Staff.Id relies on each merged absence carrying a staff, which the
                // merge sets on every visit.
                IEnumerable<IGrouping<long, EvaluatedAbsenceForProcessingDto>> evaluatedAbsencesForProcessingGroupedByStaffId = evaluatedAbsencesInMonth.EvaluatedAbsences.ToLookup(x => x.Staff.Id);
                var staffMonths = new EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto
                {
                    Month = evaluatedAbsencesInMonth.Month,
                    CreditedHoursForAbsencesOfAbsenceCauses = evaluatedAbsencesInMonth.CreditedHoursForAbsencesOfAbsenceCauses,
                    AllocatedTimeStatistics = evaluatedAbsencesInMonth.AllocatedTimeStatistics,
                };

                IList<CreditedHoursOfAbsenceCausePerStaffDto> absenceCausesPerStaff = new List<CreditedHoursOfAbsenceCausePerStaffDto>();
                foreach (IGrouping<long, EvaluatedAbsenceForProcessingDto> evaluatedAbsencesForProcessingOfStaff in evaluatedAbsencesForProcessingGroupedByStaffId)
                {
                    long staffId = evaluatedAbsencesForProcessingOfStaff.Key;
                    
                    CreditedHoursOfAbsenceCausePerStaffDto absencesPerStaff = absenceCausesPerStaff.SingleOrDefault(x => x.Staff.Id == staffId);
                    if (absencesPerStaff == null)
                    {
                        absencesPerStaff = new CreditedHoursOfAbsenceCausePerStaffDto { Staff = evaluatedAbsencesForProcessingOfStaff.First().Staff };
                        absenceCausesPerStaff.Add(absencesPerStaff);
                    }
                    
                    // Gathers the invalid time ranges of all this staff member's absences into one
                    // dictionary; ToDictionary throws if two absences report the same range key.
                    absencesPerStaff.ReasonsOfInvalidityForTimeRanges = evaluatedAbsencesForProcessingOfStaff
                        .SelectMany(x => x.WorkingDayValidityTypesForTimeRanges)
                        .Concat(absencesPerStaff.ReasonsOfInvalidityForTimeRanges)
                        .ToDictionary(x => x.Key, x => x.Value);

                    // Holiday details are dropped as soon as any invalid range exists; otherwise
                    // the details of all absences are merged without duplicates.
                    absencesPerStaff.ValidityDetails = absencesPerStaff.ReasonsOfInvalidityForTimeRanges.Any()
                        ? Enumerable.Empty<ValidityDetailType>()
                        : absencesPerStaff.ValidityDetails.Concat(evaluatedAbsencesForProcessingOfStaff.SelectMany(x => x.ValidityDetails)).Distinct();


                    // Keyed by cause object, so an existing key is found by Id and reused; a new
                    // key starts at zero before the group's sum is added.
                    IDictionary<MinimumAbsenceCauseDto, TimeSpan> creditedHoursPerAbsenceCause = absencesPerStaff.CreditedHoursPerAbsenceCause;
                    foreach (IGrouping<long, EvaluatedAbsenceForProcessingDto> evaluatedAbsencesForProcessingOfStaffGroupedByAbsenceCause in evaluatedAbsencesForProcessingOfStaff.ToLookup(x => x.AbsenceCause.Id))
                    {
                        long absenceCauseId = evaluatedAbsencesForProcessingOfStaffGroupedByAbsenceCause.Key;

                        KeyValuePair<MinimumAbsenceCauseDto, TimeSpan> creditedHoursPerAbsenceCauseEntry = creditedHoursPerAbsenceCause.SingleOrDefault(x => x.Key.Id == absenceCauseId);
                        MinimumAbsenceCauseDto absenceCause = creditedHoursPerAbsenceCauseEntry.Key;
                        if (absenceCause == null)
                        {
                            absenceCause = evaluatedAbsencesForProcessingOfStaffGroupedByAbsenceCause.First().AbsenceCause;
                            creditedHoursPerAbsenceCause.Add(absenceCause, TimeSpan.Zero); ;
                        }
                        // Example: two absences of cause 3 with 6h and 2h add 8h to that cause for
                        // this staff member.
                        creditedHoursPerAbsenceCause[absenceCause] += evaluatedAbsencesForProcessingOfStaffGroupedByAbsenceCause.Sum(x => x.CreditedHours.Ticks).ToTimeSpan();
                    }
                }

                staffMonths.CreditedHoursPerStaff = absenceCausesPerStaff;

                evaluatedAbsencesInMonthWithCreditedHoursPerStaff.Add(staffMonths);
            }

            return evaluatedAbsencesInMonthWithCreditedHoursPerStaff;
        }

        /// <summary>
        /// Builds a day-by-day view of one staff member's month definition. All dates are added
        /// first so both fill helpers write into the same objects: the absence helper sets credited
        /// time and day evaluation per absence, and the flag helper sets allocated time,
        /// working-day, holiday and validity fields. Both helpers expect exactly one evaluated day
        /// and one working-day definition per date.
        /// </summary>
        public async Task<AbsenceEvaluationOfMonthForStaff> GetAbsenceEvaluationOfMonthForStaffAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default)
        {
            MonthDefinitionDto monthDefinition = await contractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);

            IDateFrame monthDefinitionAsRangeOfDays = monthDefinition.ToDateFrame();

            // initialize days first; part of the data are calculated in different methods
            IDictionary<Date, DayOfAbsenceEvaluationForMonth> days = new Dictionary<Date, DayOfAbsenceEvaluationForMonth>();
            foreach (Date day in monthDefinitionAsRangeOfDays)
            {
                days.Add(day, new DayOfAbsenceEvaluationForMonth());
            }

            {   // fill days with evaluated absences
                // The returned absences are the merged ones with zero-credit absences removed; the
                // days refer to these same objects.
                IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsences = await FillDaysOfAbsenceEvaluationForMonthWithAbsencesAsync(staffId, monthDefinitionAsRangeOfDays, days, cancellationToken);
                await FillDaysOfAbsenceEvaluationForMonthWithFlagsAsync(staffId, monthDefinitionAsRangeOfDays, days, cancellationToken);

                return new AbsenceEvaluationOfMonthForStaff(staffId, monthDefinition)
                {
                    Absences = evaluatedAbsences,
                    Days = days,
                };
            }
        }

        /// <summary>
        /// Loads and merges the staff member's evaluated days over the frame, then records on each
        /// date, per merged absence, that day's credited time and day evaluation. Per-day sources
        /// whose absence was filtered out for lacking credited time have no merged object and are
        /// skipped, so days show only absences in the returned list.
        /// </summary>
        private async Task<IList<EvaluatedAbsenceForProcessingDto>> FillDaysOfAbsenceEvaluationForMonthWithAbsencesAsync(long staffId, IDateFrame dateRangeOfAbsences, IDictionary<Date, DayOfAbsenceEvaluationForMonth> daysOfAbsenceEvaluationForMonth, CancellationToken cancellationToken = default)
        { 

            IList<AbsenceEvaluationOfWorkingDayForProcessingDto> evaluatedAbsences = await GetEvaluatedAbsencesForWorkingDaysAsync(dateRangeOfAbsences, staffId.ToEnumerable(), cancellationToken);
            
            IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsenceDtos = GenerateEvaluatedAbsencesFromEvaluationOfAbsencesOfSingleWorkingDays(evaluatedAbsences);

            // assign the credited time per evaluated absence per day
            foreach (Date date in daysOfAbsenceEvaluationForMonth.Keys)
            {
                DayOfAbsenceEvaluationForMonth dayOfAbsenceEvaluationForMonth = daysOfAbsenceEvaluationForMonth[date];
                // Single throws unless the evaluated days hold exactly one day for each date of
                // the frame.
                AbsenceEvaluationOfWorkingDayForProcessingDto evaluatedAbsence = evaluatedAbsences.Single(x => x.WorkingDay == date);
                foreach (MinimumAbsenceCauseDto minimumAbsenceCause in evaluatedAbsence.EvaluatedAbsences.Keys)
                {
                    EvaluationOfAbsencesForProcessingDto evaluationOfAbsencesForProcessing = evaluatedAbsence.EvaluatedAbsences[minimumAbsenceCause];
                    foreach (AbsenceCalculationBaseSourceDto absenceCalculationBaseSource in evaluationOfAbsencesForProcessing.CreditedHoursPerAbsenceCalculationBaseSource.Keys)
                    {
                        TimeSpan creditedTimeOfEvaluatedAbsence = evaluationOfAbsencesForProcessing.CreditedHoursPerAbsenceCalculationBaseSource[absenceCalculationBaseSource];
                        AbsenceDayEvaluationResultType dayEvaluation = evaluationOfAbsencesForProcessing.DayEvaluationPerAbsenceCalculationBaseSource[absenceCalculationBaseSource];

                        // Matches by the base source's own Equals, the same equality the merge
                        // used when collecting distinct sources.
                        EvaluatedAbsenceForProcessingDto evaluatedAbsenceDto =
                            evaluatedAbsenceDtos.SingleOrDefault(x =>
                                x.AbsenceCalculationBaseSource.Equals(absenceCalculationBaseSource)
                            );
                        if (evaluatedAbsenceDto != null)
                        {
                            dayOfAbsenceEvaluationForMonth.CreditedTimePerEvaluatedAbsence.Add(evaluatedAbsenceDto, creditedTimeOfEvaluatedAbsence);
                            dayOfAbsenceEvaluationForMonth.AbsenceDayEvaluationTypePerEvaluatedAbsence.Add(evaluatedAbsenceDto, dayEvaluation);
                        }
                    }
                }
            }

            return evaluatedAbsenceDtos;
        }
        
        /// <summary>
        /// Sets, for each date, allocated time, working-day flag and holiday appraisals from
        /// working-day definition, schedule, contract and holiday data. Valid days read schedule
        /// and contract without null checks, so a valid definition must carry both; invalid days
        /// get null in these three fields. The validity fields are set for every date.
        /// </summary>
        private async Task FillDaysOfAbsenceEvaluationForMonthWithFlagsAsync(long staffId, IDateFrame rangeOfDays, IDictionary<Date, DayOfAbsenceEvaluationForMonth> days, CancellationToken cancellationToken = default)
        {
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, rangeOfDays, cancellationToken);
            await contractCore.GetContractAssignmentsOfStaffAsync(staffId, cancellationToken);
            IDictionary<Date, IList<HolidayAppraisal>> holidayAppraisals = await holidayCore.GetHolidayAppraisalsAsync(staffId, rangeOfDays, cancellationToken);
            
            foreach (Date date in days.Keys)
            {
                DayOfAbsenceEvaluationForMonth dayOfAbsenceEvaluationForMonth = days[date];
                WorkingDayDefinitionDto workingDayDefinition = workingDayDefinitions.Single(x => x.Date == date);

                if (workingDayDefinition.IsValid)
                {
                    DailyWorkScheduleDto relevantWorkSchedule = workingDayDefinition.RelevantWorkSchedule;

                    ContractDto contract = workingDayDefinition.Contract;

                    HolidayEvaluationDto holidayEvaluation = workingDayCalculationCore.CalculateHolidayEvaluation(date, holidayAppraisals);
                    WorkingDayHolidayAppraisalType workingDayHolidayAppraisalType = workingDayCalculationCore.CalculateWorkingDayHolidayAppraisalType(holidayEvaluation);

                    AllocatedTimeRatioAppraisalType allocatedTimeRatioAppraisalType = workingDayCalculationCore.CalculateAllocatedTimeRatioAppraisal(relevantWorkSchedule.IsWorkingDay
                        , workingDayHolidayAppraisalType
                        , contract.IsHolidaySeenAsWorkingDay
                        , contract.CalculationBehaviourOnHolidayAsNonWorkingDay);

                    dayOfAbsenceEvaluationForMonth.AllocatedTime = workingDayCalculationCore.CalculateAllocatedTimeOfWorkingDay(relevantWorkSchedule.AllocatedTime, allocatedTimeRatioAppraisalType);
                    dayOfAbsenceEvaluationForMonth.IsWorkingDay = relevantWorkSchedule.IsWorkingDay;
                    // A valid date without holiday entries gets an empty sequence, so a null
                    // HolidayAppraisals marks an invalid day.
                    if (holidayAppraisals.TryGetValue(date, out var holidayAppraisalsOfDate))
                    {
                        dayOfAbsenceEvaluationForMonth.HolidayAppraisals = holidayAppraisalsOfDate;
                    }
                    else
                    {
                        dayOfAbsenceEvaluationForMonth.HolidayAppraisals = Enumerable.Empty<HolidayAppraisal>();
                    }
                }
                else
                {
                    dayOfAbsenceEvaluationForMonth.AllocatedTime = null;
                    dayOfAbsenceEvaluationForMonth.HolidayAppraisals = null;
                    dayOfAbsenceEvaluationForMonth.IsWorkingDay = null;
                }
                // ReasonOfInvalidity keeps the raw value, while IsValid treats HOLIDAY as valid
                // and adds the holiday detail.
                GetIsValidAndValidityDetailsFromReasonOfInvalidity(workingDayDefinition.Validity, out bool isValid, out IEnumerable<ValidityDetailType> validityDetails);
                dayOfAbsenceEvaluationForMonth.ReasonOfInvalidity = workingDayDefinition.Validity;
                dayOfAbsenceEvaluationForMonth.IsValid = isValid;
                dayOfAbsenceEvaluationForMonth.ValidityDetails = validityDetails;
            }
        }

        /// <summary>
        /// Builds a year view for one staff member over calculation months from January to the
        /// YearMonth whose value is 12, using the given month type. Absences are merged across all
        /// months without the zero-credit filter, so each day's base sources have a merged object
        /// to point to. Each month lists its evaluated days in date order with validity,
        /// working-day flag, holiday appraisals and the day evaluation per absence.
        /// </summary>
        public async Task<AbsenceEvaluationOfYearForStaff> GetAbsenceEvaluationOfYearForStaffAsync(long staffId, int year, MonthType monthType, CancellationToken cancellationToken = default)
        {
            CalculationMonthRangeDto calculationMonthRange = new CalculationMonthRangeDto(year, YearMonth.January, year, (YearMonth)maximalSupportedMonthsForAbsenceOrganizer, monthType);

            // Month definitions per calculation month fill each month's header; the indexer below
            // throws if an evaluated month has no entry.
            IDictionary<CalculationMonthDto, MonthDefinitionDto> monthDefinitionPerCalculationMonth = await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonthRange, staffId, cancellationToken);

            IDictionary<CalculationMonthDto, IList<AbsenceEvaluationOfWorkingDayForProcessingDto>> evaluationOfAbsencesPerCalculationMonths = await GetEvaluatedAbsencesInCalculationMonthsAsync(calculationMonthRange, staffId.ToEnumerable(), cancellationToken);
            
            // Keeping zero-credit absences matters here: the Single lookup below must find a
            // merged object for every base source seen on any day.
            IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsencesOfAllMonths = GenerateEvaluatedAbsencesFromEvaluationOfAbsencesOfSingleWorkingDays(evaluationOfAbsencesPerCalculationMonths.Values.SelectMany(x => x).ToList(), isFilteringOutEvaluatedAbsencesWithoutCreditedTime: false);

            // Holiday appraisals and working-day definitions are both loaded over
            // GetMaximalDateRange of the whole range, so every day of every month can be looked up
            // without a load per month.
            IDictionary<Date, IList<HolidayAppraisal>> holidayAppraisalsPerDate = await holidayCore.GetHolidayAppraisalsAsync(staffId, calculationMonthRange.GetMaximalDateRange(), cancellationToken);

            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, calculationMonthRange.GetMaximalDateRange(), cancellationToken);

            AbsenceEvaluationOfYearForStaff evaluationOfAbsencesOfYearForStaff = new AbsenceEvaluationOfYearForStaff { StaffId = staffId };
            evaluationOfAbsencesOfYearForStaff.Absences.AddRange(evaluatedAbsencesOfAllMonths);

            foreach (CalculationMonthDto calculationMonth in evaluationOfAbsencesPerCalculationMonths.Keys)
            {
                IList<AbsenceEvaluationOfWorkingDayForProcessingDto> evaluationOfAbsencesOfCalculationMonth = evaluationOfAbsencesPerCalculationMonths[calculationMonth];
                AbsenceEvaluationOMonthOfYearForStaff absenceEvaluationOMonthOfYearForStaff = new AbsenceEvaluationOMonthOfYearForStaff { MonthDefinition = monthDefinitionPerCalculationMonth[calculationMonth] };

                foreach (AbsenceEvaluationOfWorkingDayForProcessingDto absenceEvaluationOfWorkingDay in evaluationOfAbsencesOfCalculationMonth.OrderBy(x => x.WorkingDay))
                {
                    Date workingDay = absenceEvaluationOfWorkingDay.WorkingDay;
                    // Single throws unless exactly one working-day definition exists for the day.
                    WorkingDayDefinitionDto workingDayDefinition = workingDayDefinitions.Single(x => x.Date == workingDay);
                    GetIsValidAndValidityDetailsFromReasonOfInvalidity(workingDayDefinition.Validity, out bool isValid, out IEnumerable<ValidityDetailType> validityDetails);
                    // IsWorkingDay stays null for an invalid definition, and its schedule is not
                    // read then.
                    DayOfAbsenceEvaluationForYear dayOfAbsenceEvaluationForYear = new DayOfAbsenceEvaluationForYear { Date = workingDay, IsValid = isValid, ReasonOfInvalidity = workingDayDefinition.Validity, ValidityDetails = validityDetails, IsWorkingDay = workingDayDefinition.IsValid ? workingDayDefinition.RelevantWorkSchedule.IsWorkingDay : (bool?)null };

                    HolidayEvaluationDto holidayEvaluation = workingDayCalculationCore.CalculateHolidayEvaluation(absenceEvaluationOfWorkingDay.WorkingDay, holidayAppraisalsPerDate);
                    // Adds the entries of the holiday evaluation computed from the appraisals
                    // loaded for the whole year.
                    dayOfAbsenceEvaluationForYear.HolidayAppraisals.AddRange(holidayEvaluation);

                    foreach (MinimumAbsenceCauseDto minimumAbsenceCause in absenceEvaluationOfWorkingDay.EvaluatedAbsences.Keys)
                    {
                        EvaluationOfAbsencesForProcessingDto evaluationOfAbsencesForProcessing = absenceEvaluationOfWorkingDay.EvaluatedAbsences[minimumAbsenceCause];

                        foreach (AbsenceCalculationBaseSourceDto absenceCalculationBaseSource in evaluationOfAbsencesForProcessing.DayEvaluationPerAbsenceCalculationBaseSource.Keys)
                        {
                            AbsenceDayEvaluationResultType dayEvaluation = evaluationOfAbsencesForProcessing.DayEvaluationPerAbsenceCalculationBaseSource[absenceCalculationBaseSource];

                            // Matches by type and BaseId only, ignoring staff and dates; Single
                            // throws if no merged absence or more than one matches.
                            EvaluatedAbsenceForProcessingDto evaluatedAbsenceDto = evaluatedAbsencesOfAllMonths.Single(x => x.AbsenceCalculationBaseSource.Type == absenceCalculationBaseSource.Type && x.AbsenceCalculationBaseSource.BaseId == absenceCalculationBaseSource.BaseId);

                            dayOfAbsenceEvaluationForYear.AbsenceDayEvaluationTypePerEvaluatedAbsence.Add(evaluatedAbsenceDto, dayEvaluation);
                        }
                    }

                    absenceEvaluationOMonthOfYearForStaff.Days.Add(dayOfAbsenceEvaluationForYear);
                }

                evaluationOfAbsencesOfYearForStaff.Months.Add(absenceEvaluationOMonthOfYearForStaff);
            }
            return evaluationOfAbsencesOfYearForStaff;
        }

        /// <summary>
        /// Maps a validity value to a flag and details: Valid and HOLIDAY are valid, HOLIDAY also
        /// yields the holiday detail, and every other value is invalid with no details.
        /// </summary>
        private static void GetIsValidAndValidityDetailsFromReasonOfInvalidity(WorkingDayValidityType reasonOfInvalidity, out bool isValid, out IEnumerable<ValidityDetailType> validityDetails)
        {
            validityDetails = Enumerable.Empty<ValidityDetailType>();
            if (reasonOfInvalidity == WorkingDayValidityType.Valid || reasonOfInvalidity == WorkingDayValidityType.HOLIDAY)
            {
                isValid = true;
                if(reasonOfInvalidity == WorkingDayValidityType.HOLIDAY)
                {
                    validityDetails = new[] { ValidityDetailType.HOLIDAY_BEHAVIOUR_ALLOCATED_TIME_EQUAL_ZERO };
                }
            }
            else
            {
                isValid = false;
            }
        }


        /// <summary>
        /// Organizer for every id returned by the staff core; settings are checked here and again
        /// in the worker.
        /// </summary>
        public async Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForAllStaffAsync(AbsenceOrganizerSettingsDto settings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(settings);

            IEnumerable<long> staffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await GenerateAbsenceOrganizerForSpecificStaffAsync(settings, staffIds, cancellationToken);
        }
        
        /// <summary>
        /// Organizer for one staff member, passed on as a one-element id sequence.
        /// </summary>
        public async Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForSingleStaffAsync(AbsenceOrganizerSettingsDto settings, long staffId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(settings);

            return await GenerateAbsenceOrganizerForSpecificStaffAsync(settings, staffId.ToEnumerable(), cancellationToken);
        }


        /// <summary>
        /// Group members as of ItensoDateUtils.Now, as in the other group variants.
        /// </summary>
        public virtual async Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForStaffOfStaffGroupAsync(AbsenceOrganizerSettingsDto settings, long staffGroupId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(settings);

            IEnumerable<long> staffIds = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
            return await GenerateAbsenceOrganizerForSpecificStaffAsync(settings, staffIds, cancellationToken);
        }

        /// <summary>
        /// Builds the absence organizer for the given staff over the selected calendar months.
        /// Working days are loaded from the first day of the first selected year so leave taken
        /// before the selection can be counted. Per staff member and selected month it lists days
        /// with validity, working-day flag, holiday evaluation and linked absences, and chains
        /// leave figures from month to month. Attendance per date across all staff is computed
        /// last, from the finished organizers.
        /// </summary>
        private async Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForSpecificStaffAsync(AbsenceOrganizerSettingsDto settings, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(settings, staffIds);

            // Must run before loading: it rejects null months and ranges of more than 12 months.
            CheckAbsenceOrganizerSettings(settings);

            // Includes days before the first selected month; those feed only the leave sums, so
            // everything shown is filtered to the selected months.
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfSelectedMonths = await GetEvaluatedWorkingDaysForAbsenceOrganizerAsync(staffIds, settings.Months, cancellationToken);
            IEnumerable<StaffDto> staffDtos = await staffCore.GetStaffAsync(staffIds, cancellationToken);
            // Leave data for every year the months touch, so a range that crosses the turn of the
            // year finds figures for both years.
            IEnumerable<StaffLeaveInformationDto> staffLeaveInformations = await leaveCore.GetStaffLeaveInformationAsync(staffIds, settings.Months.GetReferencedYears(), cancellationToken);

            IDateFrame selectedMonthsAsDateFrame = settings.Months.ToDateFrame();

            var filteredEvaluatedWorkingDaysOfSelectedMonths = evaluatedWorkingDaysOfSelectedMonths.Where(evaluatedWorkingDay => selectedMonthsAsDateFrame.Contains(evaluatedWorkingDay.Date)).ToList();

            // Absences are built once for all staff from the selected months only. Each staff
            // member's organizer below receives only that member's absences.
            IEnumerable<EvaluatedAbsenceForProcessingDto> absences = GenerateEvaluatedAbsencesForProcessing(filteredEvaluatedWorkingDaysOfSelectedMonths, staffDtos);

            IList<AbsenceOrganizerForStaffDto> organizerForStaff = new List<AbsenceOrganizerForStaffDto>();
            // Staff come from the loaded days, so a requested staff member without any evaluated
            // day gets no organizer, and the staff DTO lookup below throws if an id is not among
            // the loaded staff.
            foreach (var evaluatedWorkingDaysOfSingleStaff in evaluatedWorkingDaysOfSelectedMonths.ToLookup(evaluatedWorkingDay => evaluatedWorkingDay.StaffId))
            {
                long staffId = evaluatedWorkingDaysOfSingleStaff.Key;
                IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsencesOfSingleStaff = new List<EvaluatedAbsenceForProcessingDto>();

                IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfSingleStaffFiltered = evaluatedWorkingDaysOfSingleStaff.Where(evaluatedWorkingDay => selectedMonthsAsDateFrame.Contains(evaluatedWorkingDay.Date)).ToList();
                StaffDto staffDto = staffDtos.First(staff => staff.Id == staffId);

                evaluatedAbsencesOfSingleStaff.AddRange(absences.Where(evaluatedAbsenceForProcessing => evaluatedAbsenceForProcessing.Staff.Id == staffId));


                LeaveInformationOfAbsenceOrganizerMonthOfStaffDto leaveInformationOfPreviousMonth = null;
                // Uses all loaded days, earlier months included; only selected months are read
                // below, and the indexer throws if a selected month has no days for this staff
                // member.
                IDictionary<CalendarMonthDto, IEnumerable<EvaluatedWorkingDayDto>> groupedEvaluatedWorkingDaysOfSingleStaffByMonth
                    = evaluatedWorkingDaysOfSingleStaff
                        .ToLookup(evaluatedWorkingDay => new CalendarMonthDto(evaluatedWorkingDay.Date))
                        .ToDictionary(groupedEvaluatedWorkingDaysByMonth => groupedEvaluatedWorkingDaysByMonth.Key,
                                        groupedEvaluatedWorkingDaysByMonth => groupedEvaluatedWorkingDaysByMonth
                                                                                .ToList() as IEnumerable<EvaluatedWorkingDayDto>
                        );

                IList<AbsenceOrganizerMonthDto> absenceOrganizerMonths = new List<AbsenceOrganizerMonthDto>();
                foreach (CalendarMonthDto month in settings.Months)
                {
                    IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth = groupedEvaluatedWorkingDaysOfSingleStaffByMonth[month];
                    // Leave figures are computed afresh from the leave data at the first selected
                    // month and at each January; other months continue from the previous month's
                    // result. Example for November to February: November starts fresh, December
                    // continues, January starts fresh with the new year's data, February
                    // continues.
                    if (leaveInformationOfPreviousMonth == null || month.YearMonth == YearMonth.January)
                    {
                        StaffLeaveInformationDto staffLeaveInformation = staffLeaveInformations.First(x => x.StaffId == staffId && x.Year == month.Year);

                        IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfPreviousMonths;
                        if (month.YearMonth == YearMonth.January)
                        {
                            evaluatedWorkingDaysOfPreviousMonths = Enumerable.Empty<EvaluatedWorkingDayDto>();
                        }
                        else
                        {
                            // The staff member's loaded days outside the selected months, i.e.
                            // from the start of the year up to the first selected month, used for
                            // the leave taken before the selection.
                            evaluatedWorkingDaysOfPreviousMonths = evaluatedWorkingDaysOfSingleStaff.Except(evaluatedWorkingDaysOfSingleStaffFiltered).ToList();
                        }

                        leaveInformationOfPreviousMonth = CalculateLeaveInformationOfPreviousMonth(evaluatedWorkingDaysOfPreviousMonths, staffLeaveInformation, settings.Months);
                    }


                    IList<AbsenceOrganizerWorkingDayDto> absenceOrganizerWorkingDays = new List<AbsenceOrganizerWorkingDayDto>();
                    foreach (EvaluatedWorkingDayDto day in evaluatedWorkingDaysOfMonth)
                    {
                        IDictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType> absenceDayEvaluationResultPerEvaluatedAbsence = new Dictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType>();
                        foreach (EvaluatedAbsenceDto evaluatedAbsence in day.Evaluation?.AbsenceEvaluation.EvaluatedAbsences ?? Enumerable.Empty<EvaluatedAbsenceDto>())
                        {
                            // Links the day's absence to its processing DTO by absence id and
                            // type. If none is found, which can happen for absences seen only on
                            // invalid days, the absence is skipped for that day.
                            var absence = evaluatedAbsencesOfSingleStaff.FirstOrDefault(evaluatedAbsenceForProcessing => evaluatedAbsenceForProcessing.AbsenceCalculationBaseSource.AbsenceId == evaluatedAbsence.Absence.Id 
                                                                                                            && evaluatedAbsenceForProcessing.AbsenceCalculationBaseSource.Type == ConvertAbsenceTypeToAbsenceCalculationBaseSourceType(evaluatedAbsence.Absence.GetAbsenceType()));

                            if (absence != null)
                            {
                                // If one absence is reported twice on a day, the later day
                                // evaluation overwrites the earlier one.
                                absenceDayEvaluationResultPerEvaluatedAbsence[absence] = evaluatedAbsence.DayEvaluation;
                            }
                        }

                        // IsWorkingDay compares the appraisal with None; for a day without
                        // evaluation that compares null with None, which is true, so the day shows
                        // as a working day.
                        absenceOrganizerWorkingDays.Add(new AbsenceOrganizerWorkingDayDto()
                        {
                            Date = day.Date,
                            IsValid = day.IsValid,
                            IsWorkingDay = day.Evaluation?.AllocatedWorkingDayAppraisal != AllocatedWorkingDayAppraisalType.None,
                            WorkingDayValidity = day.Validity,
                            ValidityDetails = day.ValidityDetails,
                            HolidayAppraisals = day.Evaluation?.HolidayEvaluation,
                            AbsenceDayEvaluationTypePerEvaluatedAbsence = absenceDayEvaluationResultPerEvaluatedAbsence,
                        });
                    }

                    // This month's result replaces the previous one, so the next month's residual
                    // before equals this month's residual after.
                    leaveInformationOfPreviousMonth = CalculateLeaveInformation(month, evaluatedWorkingDaysOfMonth, leaveInformationOfPreviousMonth);

                    absenceOrganizerMonths.Add(new AbsenceOrganizerMonthDto()
                    {
                        Month = month,
                        WorkingDays = absenceOrganizerWorkingDays,
                        IsValid = absenceOrganizerWorkingDays.Any(workingDayForAbsenceOrganizerMonth => workingDayForAbsenceOrganizerMonth.IsValid),
                        LeaveInformation = leaveInformationOfPreviousMonth,
                    });
                }

                organizerForStaff.Add(new AbsenceOrganizerForStaffDto
                {
                    Staff = staffDto,
                    EvaluatedAbsences = evaluatedAbsencesOfSingleStaff,
                    Months = absenceOrganizerMonths,
                });
            }

            // Runs after all staff are built because it groups the days of every staff member by
            // date.
            var attendanceEvaluationForWorkingDays = GenerateAttendanceEvaluationForAbsencePlaner(organizerForStaff);
            return new AbsenceOrganizerDto()
            {
                Settings = settings,
                OrganizersForStaff = organizerForStaff,
                AttendanceEvaluationForWorkingDays = attendanceEvaluationForWorkingDays,
            };
        }

        /// <summary>
        /// Creates one processing object per distinct absence per staff member from valid days,
        /// with ids counted from 1 across all staff in lookup order. Unlike the per-day merge
        /// further up, credited hours here are not summed over days.
        /// </summary>
        private IEnumerable<EvaluatedAbsenceForProcessingDto> GenerateEvaluatedAbsencesForProcessing(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<StaffDto> staffDtos)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays, staffDtos);

            IList<EvaluatedAbsenceForProcessingDto> evaluatedAbsences = new List<EvaluatedAbsenceForProcessingDto>();
            long evaluatedAbsenceId = 1;
            // Only valid days are read. Evaluation is dereferenced without a null check, so every
            // valid day must carry an evaluation. After Distinct, each absence appears once per
            // staff member with the CreditedHours and DayEvaluation of its first occurrence.
            foreach (var evaluatedAbsenceOfStaff in evaluatedWorkingDays
                                                        .Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid)
                                                        .SelectMany(evaluatedWorkingDay => evaluatedWorkingDay.Evaluation.AbsenceEvaluation.EvaluatedAbsences)
                                                        .ToLookup(x => x.StaffId))
            {
                foreach (var evaluatedAbsence in evaluatedAbsenceOfStaff.Distinct(new EvaluatedAbsenceEqualityComparer()))
                {
                    // First throws if a staff id found on the absences has no DTO.
                    var staff = staffDtos.First(x => x.Id == evaluatedAbsenceOfStaff.Key);
                    AbsenceCalculationBaseSourceType type = ConvertAbsenceTypeToAbsenceCalculationBaseSourceType(evaluatedAbsence.Absence.GetAbsenceType());
                    
                    // AbsenceId is set on the base source in addition to the constructor
                    // arguments; the organizer's day linking matches on it together with the type.
                    EvaluatedAbsenceForProcessingDto evaluatedAbsenceDto = new EvaluatedAbsenceForProcessingDto(evaluatedAbsenceId++, new AbsenceCalculationBaseSourceDto(type, evaluatedAbsence.Absence.Id, evaluatedAbsence.StaffId, evaluatedAbsence.Absence.FirstDayOfAbsence, evaluatedAbsence.Absence.LastDayOfAbsence)
                    {
                        AbsenceId = evaluatedAbsence.Absence.Id,
                    })
                    {
                        AbsenceCause = evaluatedAbsence.Absence.AbsenceCause,
                        CreditedHours = evaluatedAbsence.CreditedHours,
                        Staff = staff,
                        FirstDay = evaluatedAbsence.Absence.FirstDayOfAbsence,
                        LastDay = evaluatedAbsence.Absence.LastDayOfAbsence,
                        IsFullDayAbsence = evaluatedAbsence.DayEvaluation == AbsenceDayEvaluationResultType.Full,
                    };

                    evaluatedAbsences.Add(evaluatedAbsenceDto);
                }
            }

            return evaluatedAbsences;
        }

        /// <summary>
        /// Extends the selection back to the first day of the first selected date's year. Example:
        /// months April to June load from the start of the year to the end of June; the extra days
        /// feed only the leave sum before April.
        /// </summary>
        private async Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysForAbsenceOrganizerAsync(IEnumerable<long> staffIds, CalendarMonthRangeDto months, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, months);

            IDateFrame dateFrame = months.ToDateFrame();
            Date originalFirstDate = dateFrame.FirstDate;
            IDateFrame evaluatedWorkingDaysDateFrame = new DateFrame(new Date(originalFirstDate.Year, 1, 1), dateFrame.LastDate);

            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, evaluatedWorkingDaysDateFrame, cancellationToken: cancellationToken);
            return evaluatedWorkingDays;
        }

        /// <summary>
        /// Count() enumerates the month range: 12 months pass, 13 throw
        /// MonthRangeIsTooWideException.
        /// </summary>
        private static void CheckAbsenceOrganizerSettings(AbsenceOrganizerSettingsDto settings)
        {
            CheckUtils.EnsureNotNull(settings);

            if (settings.Months == null)
                throw new ArgumentNullException("settings.Months");

            if (settings.Months.Count() > maximalSupportedMonthsForAbsenceOrganizer)
            {
                throw new TMWebException.Common.MonthRangeIsTooWideException();
            }
        }

        /// <summary>
        /// Gives the starting leave figures of a chain. When the selection starts in January
        /// nothing is summed; otherwise leave days from valid days between the start of the first
        /// selected year and the first selected month are summed. That sum goes to
        /// CalculateResidualLeave with entitlement, a 0, paid-off, expired and taken-over leave.
        /// Only ResidualLeaveAfterMonth carries the result; the other two fields are 0.0. The
        /// branch depends on the first selected month, not on the month the caller is at.
        /// </summary>
        private LeaveInformationOfAbsenceOrganizerMonthOfStaffDto CalculateLeaveInformationOfPreviousMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysForResidualLeave, StaffLeaveInformationDto staffLeaveInformation, CalendarMonthRangeDto selectedMonths)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysForResidualLeave, staffLeaveInformation ,selectedMonths);

            double? residualLeaveBeforeMonth;
            if (selectedMonths.From.YearMonth == YearMonth.January)
            {
                residualLeaveBeforeMonth = 0.0;
            }
            else
            {
                Eq3Year year = selectedMonths.From.Year;
                Date firstDayOfYear = year.FirstDate;
                Date endDateOfFirstSelectedMonth = selectedMonths.FirstDate.ReduceDay();
                IDateFrame dateRangeForSummedUpLeaveDays = new DateFrame(firstDayOfYear, endDateOfFirstSelectedMonth);


                // Evaluation is read on valid days without a null check, so each valid day must
                // carry one.
                IEnumerable<AbsenceEvaluationOfWorkingDayDto> evaluatedAbsencesInYearBeforeSelectedMonths = evaluatedWorkingDaysForResidualLeave
                                                                                                                .Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid)
                                                                                                                .Select(evaluatedWorkingDay => evaluatedWorkingDay.Evaluation.AbsenceEvaluation)
                                                                                                                .ToList();

                residualLeaveBeforeMonth = leaveCalculationCore.CalculateSummedLeaveDaysFromEvaluationOfAbsencesOfSingleWorkingDays(evaluatedAbsencesInYearBeforeSelectedMonths, dateRangeForSummedUpLeaveDays);
            }

            return new LeaveInformationOfAbsenceOrganizerMonthOfStaffDto
            {
                ResidualLeaveBeforeMonth = 0.0,
                ResidualLeaveAfterMonth = leaveCalculationCore.CalculateResidualLeave(staffLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement, residualLeaveBeforeMonth, 0, staffLeaveInformation.StaffLeaveUsage.PaidOffLeave, staffLeaveInformation.StaffLeaveUsage.ExpiredLeave, staffLeaveInformation.StaffLeaveUsage.TakenOverLeave),
                PlannedLeaveInMonth = 0.0,
            };
        }

        /// <summary>
        /// Continues the chain for one month: it starts from the previous month's residual after,
        /// plans the leave summed from the month's valid days over its calendar frame, and the new
        /// residual is the difference. Example: 20 before and 3 planned give 17 after. Nullable
        /// arithmetic makes the residual null if either input is null.
        /// </summary>
        private LeaveInformationOfAbsenceOrganizerMonthOfStaffDto CalculateLeaveInformation(CalendarMonthDto month, IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth, LeaveInformationOfAbsenceOrganizerMonthOfStaffDto leaveInformationOfPreviousMonth)
        {
            CheckUtils.EnsureNotNull(month, evaluatedWorkingDaysOfMonth, leaveInformationOfPreviousMonth);
            double? residualLeaveBeforeMonth = leaveInformationOfPreviousMonth.ResidualLeaveAfterMonth;
            
            IEnumerable<AbsenceEvaluationOfWorkingDayDto> evaluatedAbsences = evaluatedWorkingDaysOfMonth
                                                                                .Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid)
                                                                                .Select(evaluatedWorkingDay => evaluatedWorkingDay.Evaluation.AbsenceEvaluation)
                                                                                .ToList();

            
            double? plannedLeaveInMonth = leaveCalculationCore.CalculateSummedLeaveDaysFromEvaluationOfAbsencesOfSingleWorkingDays(evaluatedAbsences, month.ToDateFrame());
            
            return new LeaveInformationOfAbsenceOrganizerMonthOfStaffDto
            {
                ResidualLeaveBeforeMonth = residualLeaveBeforeMonth,
                PlannedLeaveInMonth = plannedLeaveInMonth,
                ResidualLeaveAfterMonth = residualLeaveBeforeMonth - plannedLeaveInMonth,
            };
        }

        /// <summary>
        /// Groups every organizer day of all staff by date and, per date, counts staff whose
        /// validity is relevant and staff with no linked absence. The ratio divides attendants by
        /// the number of organizers, not by the relevant count: 10 organizers with 7 absence-free
        /// days give 0.7, even if fewer staff have a relevant day. With no organizers there are no
        /// days, so no division by zero occurs.
        /// </summary>
        private IEnumerable<AbsenceOrganizerAttendanceEvaluationForWorkingDayDto> GenerateAttendanceEvaluationForAbsencePlaner(IEnumerable<AbsenceOrganizerForStaffDto> absenceOrganizers)
        {
            CheckUtils.EnsureNotNull(absenceOrganizers);

            int totalAmountOfStaff = absenceOrganizers.Count();

            IEnumerable<AbsenceOrganizerWorkingDayDto> allWorkingDays = absenceOrganizers
                .SelectMany(organizer => organizer.Months)
                .SelectMany(month => month.WorkingDays);

            IList<AbsenceOrganizerAttendanceEvaluationForWorkingDayDto> attendanceEvaluationForWorkingDays = new List<AbsenceOrganizerAttendanceEvaluationForWorkingDayDto>();
            foreach (var absenceEvaluationForWorkingDayGroupedByWorkingDay in allWorkingDays.ToLookup(x => x.Date))
            {
                Date workingDay = absenceEvaluationForWorkingDayGroupedByWorkingDay.Key;

                int amountOfStaffWithRelevantWorkingday = absenceEvaluationForWorkingDayGroupedByWorkingDay.Count(x => IsAbsenceOrganizerWorkingDayRelevantForAttendanceEvaluationForAbsencePlaner(x.WorkingDayValidity));
                // Attendance means no absence is linked on that day; holiday or invalid days
                // without absences count as attendant too.
                int amountOfAttendantStaff = absenceEvaluationForWorkingDayGroupedByWorkingDay.Count(x => x.AbsenceDayEvaluationTypePerEvaluatedAbsence.Empty());
                double ratioOfAttendantStaff = (double)amountOfAttendantStaff / (double)totalAmountOfStaff;

                AbsenceOrganizerAttendanceEvaluationForWorkingDayDto absenceOrganizerAttendanceEvaluationForWorkingDayDto = new AbsenceOrganizerAttendanceEvaluationForWorkingDayDto
                {
                    Date = workingDay,
                    AmountOfRelevantStaff = amountOfStaffWithRelevantWorkingday,
                    AbsoluteAmountOfAttendantStaff = amountOfAttendantStaff,
                    RelativeAmountOfAttendantStaff = ratioOfAttendantStaff
                };
                attendanceEvaluationForWorkingDays.Add(absenceOrganizerAttendanceEvaluationForWorkingDayDto);
            }

            return attendanceEvaluationForWorkingDays;
        }
        
        /// <summary>
        /// HOLIDAY days are not relevant; Valid and the listed invalidity reasons are; any other
        /// value is logged and counted as relevant.
        /// </summary>
        private static bool IsAbsenceOrganizerWorkingDayRelevantForAttendanceEvaluationForAbsencePlaner(WorkingDayValidityType reasonOfInvalidity)
        {
            switch (reasonOfInvalidity)
            {
                case WorkingDayValidityType.HOLIDAY:
                    return false;
                case WorkingDayValidityType.Valid:
                case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
                case WorkingDayValidityType.INVALID_FOR_MAXIMAL_CREDITING_HOURS_PER_DAY:
                case WorkingDayValidityType.FLEX_BLOCK_TIME_RANGES_VIOLATION:
                case WorkingDayValidityType.FLEX_LUNCH_BREAK_TIME_RANGES_VIOLATION:
                    return true;
                default:
                    logger.Warn($"Undefined behaviour in {nameof(IsAbsenceOrganizerWorkingDayRelevantForAttendanceEvaluationForAbsencePlaner)}for a certain value of ReasonOfInvalidity: {reasonOfInvalidity} ");
                    return true;
            }
        }

        /// <summary>
        /// Only staff and group absences are supported. Other types throw NotSupportedException.
        /// </summary>
        private static AbsenceCalculationBaseSourceType ConvertAbsenceTypeToAbsenceCalculationBaseSourceType(AbsenceType absenceType)
        {
            // Used both when creating organizer absences and when linking organizer days to them,
            // so one unsupported absence type stops the whole organizer.
            switch (absenceType)
            {
                case AbsenceType.StaffAbsence:
                    return AbsenceCalculationBaseSourceType.StaffAbsence;
                case AbsenceType.GroupAbsence:
                    return AbsenceCalculationBaseSourceType.GroupAbsence;
                default:
                    throw new NotSupportedException($"not implemented for {absenceType}");
            }
        }

    }
}
