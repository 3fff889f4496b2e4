/*
 * Builds per-staff, per-date working-day definitions and derives working days of timestamps,
 * validity checks and month definitions from them. GetWorkingDayDefinitionsAsync is the central
 * path. It widens the requested dates by one day on each side and bulk-loads contract assignments,
 * contracts, premium regulations, weekly work schedules, holidays and the shift configuration
 * overview. It then builds one definition per staff and date, joins the adjusted boundaries of
 * neighbouring days, and filters back to the requested dates. Timestamp lookups query the day
 * before to the day after the timestamp's date. Month methods load definitions over a frame of
 * possible dates, then decide each month's first and last date and its chronological state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.Contract.Assignment;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.Configuration;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;

namespace IXSALIA.TMWeb.TMWebCore
{
    /// <summary>
    /// Every field is readonly and set only in the constructor, so results depend only on the
    /// arguments, the injected cores and the clock reads inside the methods.
    /// </summary>
    public class ContractAnalysisCore : IContractAnalysisCore
    {
        /// <summary>
        /// Used only by GetPossibleDatesOfCalculationMonths(IDateFrame). There the frame ends this
        /// many days minus two after the first day of the month following the last date, which is
        /// the 27th of that month.
        /// </summary>
        private const int maxFirstDayOfEvaluationMonth = 28;

        private readonly IContractCore contractCore;
        private readonly IWeeklyWorkScheduleCore weeklyWorkScheduleCore;
        private readonly IShiftConfigurationEvaluationCoreBase shiftConfigurationEvaluationCoreBase;
        private readonly IHolidayCore holidayCore;
        private readonly IGlobalEvaluationParameterCore globalEvaluationParameterCore;
        private readonly IPremiumRegulationCore premiumRegulationCore;
        /// <summary>
        /// Resolved only when an exception for a day without a contract must carry the staff
        /// member's number and name, so the staff core is not created for other calls.
        /// </summary>
        private readonly Lazy<IStaffCore> lazyStaffCore;

        private IStaffCore StaffCore => lazyStaffCore.Value;

        /// <summary>
        /// Stores the collaborating cores and does no work itself; the staff core stays unresolved
        /// until StaffCore is first read.
        /// </summary>
        public ContractAnalysisCore(IContractCore contractCore, IWeeklyWorkScheduleCore weeklyWorkScheduleCore,
            IShiftConfigurationEvaluationCoreBase shiftConfigurationEvaluationCoreBase,
            IHolidayCore holidayCore,
            IGlobalEvaluationParameterCore globalEvaluationParameterCore,
            IPremiumRegulationCore premiumRegulationCore,
            Lazy<IStaffCore> lazyStaffCore)
        {
            this.contractCore = contractCore;
            this.weeklyWorkScheduleCore = weeklyWorkScheduleCore;
            this.shiftConfigurationEvaluationCoreBase = shiftConfigurationEvaluationCoreBase;
            this.holidayCore = holidayCore;
            this.globalEvaluationParameterCore = globalEvaluationParameterCore;
            this.premiumRegulationCore = premiumRegulationCore;
            this.lazyStaffCore = lazyStaffCore;
        }

        public async Task<IEnumerable<WorkingDayDefinitionDto>> GetWorkingDayDefinitionsAsync(
            IEnumerable<long> staffIds,
            IDateFrame dates, CancellationToken cancellationToken = default)
        {
            // One bulk call returns the minimal contract assignments of all requested staff. Their
            // start dates and contract ids are the only assignment data this class works with.
            IEnumerable<MinimalContractAssignmentDataDto> minimalContractAssignments = await contractCore.GetMinimalContractAssignmentsOfStaffAsync(staffIds, cancellationToken);
            // A missing contract id becomes the default value and is then dropped with it, so
            // assignments without a contract never cause a contract fetch. Distinct means each
            // shared contract is loaded once.
            IEnumerable<long> contractIds = minimalContractAssignments.Select(assignment => assignment.ContractId.GetValueOrDefault()).Where(contractId => contractId != default).Distinct().ToList();

            IList<ContractDto> contracts = new List<ContractDto>();

            // Contracts are fetched one at a time, each awaited before the next, in the order of
            // the distinct id list.
            foreach (long eachContractIds in contractIds)
            {
                ContractDto contractDto = await contractCore.GetContractAsync(eachContractIds, cancellationToken);
                contracts.Add(contractDto);
            }

            // The frame is widened by one day on each side. Requested days 10 to 12 become 9 to
            // 13. The adjustment step can then compare the first and last requested days with real
            // neighbours, and the extra days are removed again at the end.
            IDateFrame adjustedWorkingDaysToResolve =
                new DateFrame(dates.FirstDate.ReduceDay(), dates.LastDate.AddDays(1));

            // Stays null unless some fetched contract takes its premium regulation from the global
            // parameters. The later dereference only happens for such a contract, and assignment
            // contracts are matched from this same contract list.
            GlobalEvaluationParametersWrapper? globalEvaluationParametersWrapper = null;

            IEnumerable<long> globalPremiumRegulationIds;

            bool anyContractWithGlobalRegulation = contracts.Any(x =>
                x.PremiumRegulationSettings.SourceType == PremiumRegulationSourceType.CurrentGlobalEvaluationParameters);
            if (anyContractWithGlobalRegulation)
            {
                // Global parameters are loaded for the whole widened frame, so a lookup for any
                // date in the loop below can be answered from this wrapper.
                globalEvaluationParametersWrapper =
                    await globalEvaluationParameterCore.GetGlobalEvaluationParametersAsync(
                        adjustedWorkingDaysToResolve,
                        cancellationToken);

                // Collects the regulation ids named by any global parameter set in the frame. Sets
                // without an id add nothing.
                globalPremiumRegulationIds = globalEvaluationParametersWrapper.GetGlobalEvaluationParameters()
                    .Where(x => x.PremiumParameters.PremiumRegulationId.HasValue)
                    .Select(x => x.PremiumParameters.PremiumRegulationId!.Value).ToList();
            }
            else
            {
                // With no globally sourced contract, only contract-named regulations are fetched.
                globalPremiumRegulationIds = new List<long>();
            }
            
            // Contracts that name their own regulation contribute its id. Contracts with the
            // contract source but no id contribute nothing and later get no regulation.
            IEnumerable<long> contractPremiumRegulationIds = contracts.Where(x => 
                x.PremiumRegulationSettings.SourceType == PremiumRegulationSourceType.Contract && x.PremiumRegulationSettings.PremiumRegulationId.HasValue)
                .Select(x => x.PremiumRegulationSettings.PremiumRegulationId!.Value).ToList();
            
            // Merging both id sources lets a single call fetch every regulation any definition in
            // this batch can reference, without duplicates.
            IEnumerable<long> premiumRegulationIds = globalPremiumRegulationIds.Concat(contractPremiumRegulationIds).Distinct();
            
            IEnumerable<PremiumRegulationDto> premiumRegulations = await premiumRegulationCore.GetPremiumRegulationsAsync(premiumRegulationIds, cancellationToken);
            
            // Turns the minimal assignments into full assignments with end dates. The shift
            // configuration call and the per-staff contract lookup below both depend on these.
            IEnumerable<ContractAssignmentDto> mockedContractAssignmentDtos =
                GenerateContractAssignmentsFromMinimalContractAssignments(minimalContractAssignments, contracts);

            // Only contracts with a weekly work schedule contribute ids. Distinct keeps a schedule
            // shared by several contracts to one fetch.
            IEnumerable<long> weeklyWorkScheduleIds = contracts
                .Select(contract => contract.WeeklyWorkScheduleId)
                .Where(nullableWeeklyWorkScheduleId => nullableWeeklyWorkScheduleId.HasValue)
                .Select(nullableWeeklyWorkScheduleId => nullableWeeklyWorkScheduleId!.Value)
                .Distinct().ToList();

            IEnumerable<WeeklyWorkScheduleDto> weeklyWorkSchedules =
                await weeklyWorkScheduleCore.GetWeeklyWorkSchedulesAsync(weeklyWorkScheduleIds);

            // Holidays of all requested staff are fetched once for the widened frame and split per
            // staff inside the loop.
            IEnumerable<HolidayOfStaffDto> holidaysOfAllStaff =
                await holidayCore.GetHolidaysOfStaffAsync(adjustedWorkingDaysToResolve, staffIds, cancellationToken);

            // The shift configuration for every staff and date of the widened frame is resolved in
            // one call from the synthesized assignments and the holidays. Shift-schedule days
            // below read from this overview only.
            ShiftConfigurationOverviewDto shiftConfigurationOverview =
                await shiftConfigurationEvaluationCoreBase.GetConfigurationOverviewForStaffAsync(staffIds,
                    adjustedWorkingDaysToResolve, mockedContractAssignmentDtos, holidaysOfAllStaff, cancellationToken);

            // Read once, so every definition of this call is classified against the same instant.
            DateTime now = DateTime.Now;

            IList<WorkingDayDefinitionDto> unfilteredWorkingDayDefinitions = new List<WorkingDayDefinitionDto>();

            // Definitions are built for the staff ids as given, not for those that have
            // assignments. A staff member without assignments still gets a definition per date,
            // marked as having no contract. An id listed twice produces two definitions per date.
            foreach (long staffId in staffIds)
            {
                IEnumerable<ContractAssignmentDto> contractAssignmentsOfStaff = mockedContractAssignmentDtos
                    .Where(assignment => assignment.StaffId == staffId).ToList();

                ContractAssignmentsOfStaffDto contractAssignmentsOfStaffDto =
                    new ContractAssignmentsOfStaffDto(staffId, contractAssignmentsOfStaff);

                // Null when the staff member has no assignments; then no date is flagged as the
                // first contract day.
                Date? dateOfFirstContractAssignment = contractAssignmentsOfStaffDto.DateOfFirstContractAssignment;

                // Walks every date of the widened frame, including the two extra days added above.
                foreach (Date date in adjustedWorkingDaysToResolve)
                {
                    // Each definition receives all holidays of this staff member within the
                    // widened frame, not only those falling on this date.
                    IEnumerable<HolidayOfStaffDto> holidaysOfStaff = holidaysOfAllStaff
                        .Where(holiday => holiday.StaffId == staffId).ToList();

                    WorkingDayDefinitionDto workingDayDefinition = new WorkingDayDefinitionDto(staffId, date)
                    {
                        IsDateOfFirstContractAssignment =
                            dateOfFirstContractAssignment == null ? false : dateOfFirstContractAssignment == date,
                        Holidays = holidaysOfStaff
                    };

                    // The contract in force on this date is taken from the synthesized
                    // assignments. Dates before the first start, and assignments whose contract id
                    // was missing, yield null.
                    ContractDto? contract = contractAssignmentsOfStaffDto.GetContract(date);
                    if (contract == null)
                    {
                        workingDayDefinition.Validity = WorkingDayValidityType.ContractIsNotAvailable;
                    }
                    else
                    {
                        workingDayDefinition.Contract = contract;

                        // A weekly work schedule takes precedence. The shift-schedule branch is
                        // used only when the contract has no weekly work schedule id.
                        if (contract.WeeklyWorkScheduleId != null)
                        {
                            // First throws if the schedule core did not return the schedule the
                            // contract refers to.
                            workingDayDefinition.WeeklyWorkSchedule =
                                weeklyWorkSchedules.First(weeklyWorkScheduleId =>
                                    weeklyWorkScheduleId.Id == contract.WeeklyWorkScheduleId.Value);
                            // The weekday of the calendar date selects the work schedule within
                            // the weekly schedule.
                            workingDayDefinition.WorkScheduleViaWeeklyWorkSchedule =
                                workingDayDefinition.WeeklyWorkSchedule.GetWorkScheduleByWeekday(date.DateTime
                                    .DayOfWeek);

                            // Start and end come from the weekly schedule's per-weekday validity
                            // periods for this date. Configured and adjusted values begin equal;
                            // only the adjusted pair is later changed when neighbouring days are
                            // joined.
                            workingDayDefinition.WeeklyWorkSchedule.ValidityPeriodPerWeekday.GetStartAndEndOfWorkingDay(
                                date,
                                out DateTime startOfWorkingDay,
                                out DateTime endOfWorkingDay);

                            workingDayDefinition.ConfiguredStartOfWorkingDay = startOfWorkingDay;
                            workingDayDefinition.ConfiguredEndOfWorkingDay = endOfWorkingDay;

                            workingDayDefinition.AdjustedStartOfWorkingDay = startOfWorkingDay;
                            workingDayDefinition.AdjustedEndOfWorkingDay = endOfWorkingDay;
                        }
                        else if (contract.ShiftScheduleId != null)
                        {
                            // First throws if the overview has no entry for this staff member and
                            // date. The overview was requested for exactly these staff and the
                            // widened frame.
                            ShiftConfigurationOfSingleStaffAndWorkingDayDto shiftConfiguration =
                                shiftConfigurationOverview.Configuration.First(x =>
                                    x.StaffId == staffId && x.WorkingDay == date);

                            // The schedule parts use FirstOrDefault, so an id the overview does
                            // not list leaves that property null instead of failing.
                            workingDayDefinition.ShiftSchedule = shiftConfigurationOverview.ShiftSchedules
                                .FirstOrDefault(shiftSchedule => shiftSchedule.Id == shiftConfiguration.ShiftScheduleId);
                            workingDayDefinition.ShiftGroup = shiftConfigurationOverview.ShiftGroups
                                .FirstOrDefault(shiftGroup => shiftGroup.Id == shiftConfiguration.ShiftGroupId);
                            workingDayDefinition.ShiftSequenceDefinition = shiftConfigurationOverview
                                .ShiftSequenceDefinitions.FirstOrDefault(shiftSequenceDefinition =>
                                    shiftSequenceDefinition.Id == shiftConfiguration.ShiftSequenceDefinitionId);
                            workingDayDefinition.DailyShiftSchedule = shiftConfigurationOverview.DailyShiftSchedules
                                .FirstOrDefault(dailyShiftSchedule =>
                                    dailyShiftSchedule.Id == shiftConfiguration.DailyShiftScheduleId);
                            workingDayDefinition.WorkScheduleViaShiftSchedule = shiftConfigurationOverview.DailyWorkSchedules
                                .FirstOrDefault(dailyWorkSchedule =>
                                    dailyWorkSchedule.Id == shiftConfiguration.DailyWorkScheduleId);

                            workingDayDefinition.ConfiguredStartOfWorkingDay =
                                shiftConfiguration.ConfiguredStartOfWorkingDay;
                            workingDayDefinition.ConfiguredEndOfWorkingDay =
                                shiftConfiguration.ConfiguredEndOfWorkingDay;

                            workingDayDefinition.AdjustedStartOfWorkingDay =
                                shiftConfiguration.ConfiguredStartOfWorkingDay;
                            workingDayDefinition.AdjustedEndOfWorkingDay =
                                shiftConfiguration.ConfiguredEndOfWorkingDay;

                            // Unlike the weekly-schedule branch, shift-schedule days take their
                            // validity straight from the shift configuration, for example a
                            // missing or invalid shift group.
                            workingDayDefinition.Validity = shiftConfiguration.WorkingDayValidity;
                        }
                        else
                        {
                            // The contract exists but names neither kind of schedule. Boundaries
                            // stay unset, and the later check turns this into the
                            // missing-work-schedule exception.
                            workingDayDefinition.Validity =
                                WorkingDayValidityType.WorkScheduleForContractIsNotAvailable;
                        }

                        // premium regulations
                        if (contract.PremiumRegulationSettings.SourceType == PremiumRegulationSourceType.Contract)
                        {
                            // Matched against the regulations fetched above. A contract-sourced
                            // setting without an id compares against the default id, which was not
                            // among the fetched ids.
                            workingDayDefinition.PremiumRegulation = premiumRegulations.FirstOrDefault(x => x.Id == contract.PremiumRegulationSettings.PremiumRegulationId.GetValueOrDefault());
                        }
                        else if (contract.PremiumRegulationSettings.SourceType == PremiumRegulationSourceType.CurrentGlobalEvaluationParameters)
                        {
                            // The global parameters are looked up for this exact date. No
                            // parameter set for the date, no premium parameters, or no regulation
                            // id all leave the day without a regulation.
                            if (globalEvaluationParametersWrapper!.GetGlobalEvaluationParameters(date) != null)
                            {
                                PremiumParametersDto? premiumParameters = globalEvaluationParametersWrapper!.GetGlobalEvaluationParameters(date)!.PremiumParameters;

                                if (premiumParameters is not null)
                                {
                                    if (premiumParameters.PremiumRegulationId.HasValue)
                                    {
                                        workingDayDefinition.PremiumRegulation = premiumRegulations.FirstOrDefault(x => x.Id == premiumParameters.PremiumRegulationId.GetValueOrDefault());
                                    }
                                }
                            }
                        }
                    }

                    // The state is computed before the adjustment below, so it reflects the
                    // boundaries as configured at this point.
                    workingDayDefinition.ChronologicalState = GetChronologicalStateOfWorkingDayDefinition(workingDayDefinition, now);
                    unfilteredWorkingDayDefinitions.Add(workingDayDefinition);
                }
            }

            // Runs on the widened, unfiltered list so that the first and last requested days are
            // joined with their real neighbours.
            AdjustWorkingDayDefinitionsForOverlappingValidityTimePeriods(unfilteredWorkingDayDefinitions);

            // Drops the two extra days and returns the requested dates ordered by date. Within one
            // date, staff keep the order of the staff id list.
            return FilterForRelevantWorkingDayDefinitions(dates, unfilteredWorkingDayDefinitions);
        }

        /// <summary>
        /// Builds contiguous, open-ended assignment periods from the bare start dates: per staff
        /// member, each assignment ends the day before the next one starts. For starts on the 1st
        /// of month 1 and the 1st of month 3, the first ends on the last day of month 2, and the
        /// second ends at DateTime.MaxValue.
        /// </summary>
        private IEnumerable<ContractAssignmentDto> GenerateContractAssignmentsFromMinimalContractAssignments(
            IEnumerable<MinimalContractAssignmentDataDto> minimalContractAssignments,
            IEnumerable<ContractDto> contracts)
        {
            CheckUtils.EnsureNotNull(minimalContractAssignments, contracts);

            // One StaffDto carrying only the id is created per staff member and shared by all of
            // that member's assignments.
            IEnumerable<StaffDto> staff = minimalContractAssignments
                .Select(assignment => assignment.StaffId).Distinct()
                .Select(staffId => new StaffDto() { Id = staffId })
                .ToList();

            IList<ContractAssignmentDto> contractAssignments = new List<ContractAssignmentDto>();
            foreach (IGrouping<long, MinimalContractAssignmentDataDto> assignmentsOfStaff in
                     minimalContractAssignments.GroupBy(assignment => assignment.StaffId))
            {
                long currentStaffId = assignmentsOfStaff.Key;
                // Single cannot fail here because the staff list was built from the same distinct
                // staff ids that form the groups.
                StaffDto currentStaff = staff.Single(singleStaff => singleStaff.Id == currentStaffId);
                
                IList<ContractAssignmentDto> contractAssignmentsOfSingleStaff = new List<ContractAssignmentDto>();
                // Sorting by start is what makes closing the previous assignment correct. With
                // unsorted input an assignment could be closed before its own start.
                IList<MinimalContractAssignmentDataDto> sortedSingleStaffAssignments = assignmentsOfStaff
                    .OrderBy(assignment => assignment.StartOfAssignment).ToList();

                ContractAssignmentDto? previousContractAssignment = null;
                
                for (int index = 0; index < sortedSingleStaffAssignments.Count; index++)
                {
                    MinimalContractAssignmentDataDto currentMinimalContractAssignment =  sortedSingleStaffAssignments[index];

                    if (previousContractAssignment != null)
                    {
                        // The previous assignment ends one day before the current start. If two
                        // assignments share a start date, the one sorted first ends on the day
                        // before it begins.
                        previousContractAssignment.LastDayOfAssignment =
                            currentMinimalContractAssignment.StartOfAssignment.ReduceDay();
                    }
                    
                    // The contract is matched by id from the fetched list. An assignment whose
                    // contract id was missing gets a null contract, so its dates count as having
                    // no contract.
                    previousContractAssignment = new ContractAssignmentDto
                    {
                        Staff = currentStaff,
                        Contract = contracts.SingleOrDefault(contract => contract.ContractId == currentMinimalContractAssignment.ContractId),
                        StartOfAssignment = currentMinimalContractAssignment.StartOfAssignment, 
                        LastDayOfAssignment = DateTime.MaxValue.ToItensoDate()
                    };

                    contractAssignmentsOfSingleStaff.Add(previousContractAssignment);
                }
                
                contractAssignments.AddRange(contractAssignmentsOfSingleStaff);
            }

            return contractAssignments;
        }
        
        /// <summary>
        /// Single-staff convenience; the result holds one definition per requested date.
        /// </summary>
        public Task<IEnumerable<WorkingDayDefinitionDto>> GetWorkingDayDefinitionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default)
        {
            return GetWorkingDayDefinitionsAsync(staffId.ToEnumerable(), dates, cancellationToken);
        }

        /// <summary>
        /// A definition without a validity period, for example a day without a contract, is
        /// Unknown. Otherwise the start and end bounds themselves count as current, because only
        /// strictly earlier or later instants are classified otherwise.
        /// </summary>
        private WorkingDayChronologicalStateType GetChronologicalStateOfWorkingDayDefinition(
            WorkingDayDefinitionDto workingDayDefinition, DateTime now)
        {
            if (!workingDayDefinition.IsValidityTimePeriodAvailable)
            {
                return WorkingDayChronologicalStateType.Unknown;
            }

            ITimeFrame validityTimePeriod = workingDayDefinition.ValidityTimePeriod;
            if (now < validityTimePeriod.StartInterval)
            {
                return WorkingDayChronologicalStateType.ProspectiveWorkingDay;
            }
            if (now > validityTimePeriod.EndInterval)
            {
                return WorkingDayChronologicalStateType.PastWorkingDay;
            }

            return WorkingDayChronologicalStateType.CurrentWorkingDay;
        }

        /// <summary>
        /// Makes the adjusted periods of each staff member's consecutive valid days join without
        /// gap or overlap. Overlaps are cut at the midnight between the days, and gaps are closed
        /// by extending the earlier day. Configured boundaries are never touched, and definitions
        /// are changed in place.
        /// </summary>
        public void AdjustWorkingDayDefinitionsForOverlappingValidityTimePeriods(
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            CheckUtils.EnsureNotNull(workingDayDefinitions);

            // Grouping by staff keeps neighbours from different staff members from being compared.
            foreach (IGrouping<long, WorkingDayDefinitionDto> workingDayDefinitionsOfSingleStaff in workingDayDefinitions
                         .ToLookup(workingDayDefinition => workingDayDefinition.StaffId).ToList())
            {
                IList<WorkingDayDefinitionDto> workingDayDefinitionsSortedByDate =
                    workingDayDefinitionsOfSingleStaff.OrderBy(x => x.Date).ToList();
                // Pairs each definition with its successor in date order, so the last one has no
                // partner. Lists with zero or one entry do nothing.
                for (int index = 0; index < workingDayDefinitionsSortedByDate.Count - 1; index++)
                {
                    WorkingDayDefinitionDto currentWorkingDayDefinition = workingDayDefinitionsSortedByDate[index];
                    WorkingDayDefinitionDto nextWorkingDayDefinition = workingDayDefinitionsSortedByDate[index + 1];

                    // A pair with an invalid day is skipped, so an invalid day keeps its
                    // neighbours' boundaries unchanged on that side.
                    if (currentWorkingDayDefinition.IsValid && nextWorkingDayDefinition.IsValid)
                    {
                        // Overlap case. Example: day 10 ends at 02:00 on day 11 and day 11 starts
                        // at 22:00 on day 10. Both are then set to 00:00 on day 11.
                        if (currentWorkingDayDefinition.AdjustedEndOfWorkingDay >
                            nextWorkingDayDefinition.AdjustedStartOfWorkingDay)
                        {
                            // True when the current day's adjusted end falls on its own calendar
                            // date.
                            bool shiftOverMidnightViaCurrentWorkingDay = currentWorkingDayDefinition
                                .AdjustedEndOfWorkingDay.Date == currentWorkingDayDefinition.Date.DateTime;
                            // True when the next day's adjusted start falls on its own calendar
                            // date. When both tests hold, the overlap is left as it is.
                            bool nextShiftStartsAfterMidnightViaNextWorkingDay = nextWorkingDayDefinition
                                .AdjustedStartOfWorkingDay.Date == nextWorkingDayDefinition.Date.DateTime;
                            if (shiftOverMidnightViaCurrentWorkingDay && nextShiftStartsAfterMidnightViaNextWorkingDay)
                            {
                                continue;
                            }

                            // Midnight after the current date becomes the shared boundary, so each
                            // day keeps only the part on its own side.
                            DateTime midnightBetweenDays = currentWorkingDayDefinition.Date.AddDays(1).DateTime;
                            currentWorkingDayDefinition.AdjustedEndOfWorkingDay = midnightBetweenDays;
                            nextWorkingDayDefinition.AdjustedStartOfWorkingDay = midnightBetweenDays;
                        }
                        else if (currentWorkingDayDefinition.AdjustedEndOfWorkingDay.Kind == nextWorkingDayDefinition.AdjustedStartOfWorkingDay.Kind &&
                                 currentWorkingDayDefinition.AdjustedEndOfWorkingDay < nextWorkingDayDefinition.AdjustedStartOfWorkingDay)
                        {
                            currentWorkingDayDefinition.AdjustedEndOfWorkingDay = nextWorkingDayDefinition.AdjustedStartOfWorkingDay;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the definitions whose date lies inside the requested frame. OrderBy is stable, so
        /// equal dates keep their input order.
        /// </summary>
        private IList<WorkingDayDefinitionDto> FilterForRelevantWorkingDayDefinitions(IDateFrame relevantWorkingDays,
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            CheckUtils.EnsureNotNull(relevantWorkingDays, workingDayDefinitions);

            return workingDayDefinitions
                .Where(x => relevantWorkingDays.HasInside(x.Date)).OrderBy(x => x.Date)
                .ToList();
        }

        public async Task<WorkingDayDefinitionDto> GetWorkingDayDefinitionAsync(long staffId, Date calendarDay,
            CancellationToken cancellationToken = default)
        {
            // Single throws unless exactly one definition comes back, for example when the staff
            // member's definitions were produced twice.
            return (await GetWorkingDayDefinitionsAsync(staffId, new DateFrame(calendarDay), cancellationToken))
                .Single();
        }

        /// <summary>
        /// Reduces the timestamp's working day definition to its date.
        /// </summary>
        public async Task<Date?> GetWorkingDayOfTimestampAsync(long staffId, DateTime timestamp,
            CancellationToken cancellationToken = default)
        {
            WorkingDayDefinitionDto? workingDayDefinition =
                await GetWorkingDayDefinitionOfTimestampAsync(staffId, timestamp, cancellationToken);
            return workingDayDefinition?.Date;
        }

        /// <summary>
        /// Runs a full lookup per staff member, one after another. A repeated staff id simply
        /// overwrites its earlier entry.
        /// </summary>
        public async Task<IDictionary<long, Date?>> GetWorkingDayOfTimestampAsync(IEnumerable<long> staffIds,
            DateTime timestamp, CancellationToken cancellationToken = default)
        {
            IDictionary<long, Date?> result = new Dictionary<long, Date?>();
            foreach (long staffId in staffIds)
            {
                Date? date = await GetWorkingDayOfTimestampAsync(staffId, timestamp, cancellationToken);
                result[staffId] = date;
            }

            return result;
        }

        public async Task<WorkingDayDefinitionDto> GetWorkingDayDefinitionOfTimestampAsync(long staffId,
            DateTime timestamp, CancellationToken cancellationToken = default)
        {
            // Single requires exactly one definition for the staff member, which the per-staff
            // grouping below provides.
            return (await GetWorkingDayDefinitionsOfTimestampAsync(staffId.ToEnumerable(), timestamp, cancellationToken))
                .Single();
        }

        /// <summary>
        /// Finds, per staff member, the working day whose adjusted period contains the timestamp.
        /// Example: a timestamp at 01:30 on day 15 loads days 14 to 16. If day 14's shift runs
        /// until 06:00 on day 15, day 14 is returned.
        /// </summary>
        public async Task<IEnumerable<WorkingDayDefinitionDto>> GetWorkingDayDefinitionsOfTimestampAsync(
            IEnumerable<long> staffIds, DateTime timestamp, CancellationToken cancellationToken = default)
        {
            // Starting one day earlier lets a shift that began the evening before the timestamp's
            // date be found. The frame ends one day after that date.
            Date calendarDate = timestamp.Date.AddDays(-1).ToItensoDate();
            List<IGrouping<long, WorkingDayDefinitionDto>> tempWorkingDayDefinitions = (await GetWorkingDayDefinitionsAsync(staffIds,
                    new DateFrame(calendarDate, timestamp.Date.AddDays(1).ToItensoDate()), cancellationToken))
                .ToLookup(workingDayDefinition => workingDayDefinition.StaffId).ToList();

            IList<WorkingDayDefinitionDto> result = new List<WorkingDayDefinitionDto>();
            foreach (IGrouping<long, WorkingDayDefinitionDto> tempWorkingDayDefinition in tempWorkingDayDefinitions)
            {
                // Only valid definitions have a period to test. Because the list is sorted by
                // date, the earliest containing day wins if adjacent periods share a boundary
                // instant.
                WorkingDayDefinitionDto? workingDayDefinition = tempWorkingDayDefinition.FirstOrDefault(x =>
                    x.IsValid && x.ValidityTimePeriod!.HasInside(timestamp));
                // Falls back to the definition of the timestamp's own calendar date, which is
                // always inside the loaded frame. Invalid days and gaps therefore still produce a
                // result.
                workingDayDefinition ??= tempWorkingDayDefinition.First(x =>
                    x.Date == timestamp.Date.ToItensoDate());

                result.Add(workingDayDefinition);
            }

            return result;
        }

        /// <summary>
        /// Loads the first and the last requested day separately rather than the whole frame, so
        /// only the two boundary definitions per staff member are built.
        /// </summary>
        public async Task<IEnumerable<WorkingDayRange>> GetWorkingDayRangesAsync(IEnumerable<long> staffIds,
            IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, workingDays);

            IEnumerable<WorkingDayDefinitionDto> startWorkingDayDefinitions =
                await GetWorkingDayDefinitionsAsync(staffIds, workingDays.FirstDate.ToDateFrame(), cancellationToken);
            // Passing true means a boundary day without a contract is accepted. Other invalid
            // states can still throw from the check.
            await CheckWorkingDayDefinitionsAsync(startWorkingDayDefinitions, true, cancellationToken);

            IEnumerable<WorkingDayDefinitionDto> endWorkingDayDefinitions =
                await GetWorkingDayDefinitionsAsync(staffIds, workingDays.LastDate.ToDateFrame(), cancellationToken);
            await CheckWorkingDayDefinitionsAsync(endWorkingDayDefinitions, true, cancellationToken);

            IList<WorkingDayRange> result = new List<WorkingDayRange>();
            foreach (long staffId in staffIds)
            {
                // Single relies on each staff id appearing once in each result. A repeated id in
                // staffIds makes it throw.
                result.Add(new WorkingDayRange
                {
                    StaffId = staffId,
                    DefinitionOfFirstWorkingDay =
                        startWorkingDayDefinitions.Single(workingDayDefinition => workingDayDefinition.StaffId == staffId),
                    DefinitionOfLastWorkingDay =
                        endWorkingDayDefinitions.Single(workingDayDefinition => workingDayDefinition.StaffId == staffId)
                });
            }

            return result;
        }

        public async Task CheckWorkingDayDefinitionAsync(WorkingDayDefinitionDto workingDayDefinition, bool isWorkingDayWithoutContractValid = false, CancellationToken cancellationToken = default)
        {
            // Throws the mapped exception; a valid day, or a day without a contract when that is
            // allowed, returns normally.
            TMWebBaseException? tmWebBaseException = await GetExceptionForInvalidWorkingDayDefinitionAsync(workingDayDefinition, isWorkingDayWithoutContractValid, cancellationToken);
            if (tmWebBaseException != null)
            {
                throw tmWebBaseException;
            }
        }

        /// <summary>
        /// Maps each validity state to the exception describing it, or to null when the day is
        /// acceptable. An unknown state throws NotSupportedException directly instead of returning
        /// it.
        /// </summary>
        public async Task<TMWebBaseException?> GetExceptionForInvalidWorkingDayDefinitionAsync(WorkingDayDefinitionDto workingDayDefinition, bool isWorkingDayWithoutContractValid = false, CancellationToken cancellationToken = default) 
        {
            switch (workingDayDefinition.Validity)
            {
                case WorkingDayValidityType.Valid: // no exceptions
                {
                    return null;
                } 
                case WorkingDayValidityType.ContractIsNotAvailable:
                {
                    if (isWorkingDayWithoutContractValid)
                    {
                        return null;
                    }
                    else
                    {
                        // The staff core is used only here, to put the staff number and name into
                        // the exception.
                        StaffDto staff = await StaffCore.GetStaffAsync(workingDayDefinition.StaffId,
                            cancellationToken);
                        return new StaffHasNoAssignedContractException(workingDayDefinition.Date,
                            staff.StaffNumber,
                            staff.Forename, staff.Surname);
                    }
                }
                case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
                {
                    // The missing-work-schedule state is set only after a contract was found, so
                    // Contract is present here.
                    return new NoWorkScheduleAssignedToContractException(
                        workingDayDefinition.Contract!.ContractId, workingDayDefinition.Contract.Name);
                }
                case WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule:
                {
                    // Without a contract the shift schedule id falls back to its default value.
                    return new NoAssignedShiftGroupForShiftScheduleException(
                        workingDayDefinition.StaffId,  workingDayDefinition.Contract?.ShiftScheduleId ?? default);
                }
                case WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule:
                {
                    return new InvalidAssignedShiftGroupForShiftScheduleException(
                        workingDayDefinition.StaffId,  workingDayDefinition.Contract?.ShiftScheduleId ?? default);
                }
                case WorkingDayValidityType.NoShiftWorker:
                {
                    return new StaffIsNoShiftWorkerException(workingDayDefinition.StaffId);
                }
                default:
                {
                    // A new validity value must get its own case; until then every call for it
                    // throws.
                    throw new NotSupportedException($"not implemented for {workingDayDefinition.Validity}");
                }
            }
        }

        /// <summary>
        /// Throws when the given definitions are all invalid, checking only the first of them. A
        /// list containing at least one valid day does not throw from the first check. An empty
        /// list returns at once.
        /// </summary>
        public async Task CheckWorkingDayDefinitionsAsync(
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions, bool isWorkingDayWithoutContractValid = false, CancellationToken cancellationToken = default)
        {
            if (!workingDayDefinitions.Any())
            {
                return;
            }

            if (workingDayDefinitions.All(x => !x.IsValid))
            {
                await CheckWorkingDayDefinitionAsync(workingDayDefinitions.First(), isWorkingDayWithoutContractValid, cancellationToken);
            }

            // Yields the definitions from the first invalid one onward, in the order given.
            IEnumerable<WorkingDayDefinitionDto> dayDefinitionAfterValidOne = workingDayDefinitions.SkipWhile(x => x.IsValid);

            WorkingDayDefinitionDto? invalidWorkingDayAfterValidOne = null;
            bool isInvalidWorkingDayAfterValidOneMissing = false;
            if (dayDefinitionAfterValidOne.Any())
            {
                invalidWorkingDayAfterValidOne =
                    dayDefinitionAfterValidOne.FirstOrDefault(x => !x.IsValid);
                isInvalidWorkingDayAfterValidOneMissing = invalidWorkingDayAfterValidOne == null;
            }

            if (isInvalidWorkingDayAfterValidOneMissing)
            {
                WorkingDayDefinitionDto invalidWorkingDayDefinition =
                    workingDayDefinitions.Single(x => x.Date == invalidWorkingDayAfterValidOne!.Date);
                await CheckWorkingDayDefinitionAsync(invalidWorkingDayDefinition, false, cancellationToken);
            }
        }

        public async Task CheckWorkingDayAsync(long staffId, Date date, bool isWorkingDayWithoutContractValid = false ,CancellationToken cancellationToken = default)
        {
            var tmWebBaseException =  await GetExceptionForInvalidWorkingDayAsync(staffId, date, isWorkingDayWithoutContractValid, cancellationToken);
            if (tmWebBaseException != null)
            {
                throw tmWebBaseException;
            }
        }
        
        public async Task<TMWebBaseException?> GetExceptionForInvalidWorkingDayAsync(long staffId, Date date, bool isWorkingDayWithoutContractValid = false ,CancellationToken cancellationToken = default)
        {
            // Builds the definition of the single date; every failure kind comes from the validity
            // mapping.
            WorkingDayDefinitionDto workingDayDefinition = await GetWorkingDayDefinitionAsync(staffId, date, cancellationToken);
            return await GetExceptionForInvalidWorkingDayDefinitionAsync(workingDayDefinition, isWorkingDayWithoutContractValid, cancellationToken);
        }

        /// <summary>
        /// Returns the dates a calculation month may cover. A calendar month is its own dates, for
        /// example month 2 of a leap year gives days 1 to 29. An evaluation month is widened by
        /// GetPossibleDatesOfCalculationMonths because its real limits depend on each contract's
        /// rule.
        /// </summary>
        public IDateFrame GetPossibleDatesOfCalculationMonth(CalculationMonthDto calculationMonth)
        {
            CheckUtils.EnsureNotNull(calculationMonth);

            Date firstDateOfPossibleEvaluationMonth =
                new Date(calculationMonth.Year, (int)calculationMonth.YearMonth, 1);
            Date lastDateOfPossibleEvaluationMonth =
                firstDateOfPossibleEvaluationMonth.DateTime.AddMonths(1).ToItensoDate().ReduceDay();

            IDateFrame possibleDates = new DateFrame(firstDateOfPossibleEvaluationMonth,
                lastDateOfPossibleEvaluationMonth);

            switch (calculationMonth.Type)
            {
                case MonthType.CalendarMonth:
                {
                    return possibleDates;
                }
                case MonthType.EvaluationMonth:
                {
                    return GetPossibleDatesOfCalculationMonths(possibleDates);
                }
                default:
                {
                    throw new NotSupportedException($"not implemented for {calculationMonth.Type}");
                }
            }
        }

        /// <summary>
        /// Spans from the possible start of the first month of the range to the possible end of its
        /// last month. Months in between are covered because the frame is continuous.
        /// </summary>
        public IDateFrame GetPossibleDatesOfCalculationMonths(CalculationMonthRangeDto calculationMonths)
        {
            CheckUtils.EnsureNotNull(calculationMonths);

            IDateFrame possibleDatesOfFirstMonth = GetPossibleDatesOfCalculationMonth(calculationMonths.From);
            IDateFrame possibleDatesOfLastMonth = GetPossibleDatesOfCalculationMonth(calculationMonths.To);

            return new DateFrame(possibleDatesOfFirstMonth.FirstDate, 
                possibleDatesOfLastMonth.LastDate);
        }
        
        /// <summary>
        /// Spans from the 2nd day of the month before the first date's month to the 27th of the
        /// month after the last date's month. For dates in month 3 this gives day 2 of month 2
        /// through day 27 of month 4.
        /// </summary>
        public IDateFrame GetPossibleDatesOfCalculationMonths(IDateFrame dates)
        {
            CheckUtils.EnsureNotNull(dates);

            var monthOfFirstDate = new Month(dates.FirstDate.DateTime);
            var monthOfLastDate = new Month(dates.LastDate.DateTime);

            var previousMonthOfFirstDate = monthOfFirstDate.GetPreviousMonth();
            var nextMonthOfLastDate = monthOfLastDate.GetNextMonth();
            
            return new DateFrame(previousMonthOfFirstDate.FirstDayStart.ToItensoDate().AddDay(), nextMonthOfLastDate.FirstDayStart.AddDays(maxFirstDayOfEvaluationMonth - 2).ToItensoDate());
        }
        
        /// <summary>
        /// Builds one month definition per staff member and calculation month. Only staff present
        /// in the given definitions get an entry. Evaluation months need definitions covering their
        /// possible dates; calendar months only use fixed dates and now.
        /// </summary>
        public IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>> GetMonthDefinitionsAsDictionary(CalculationMonthRangeDto calculationMonths, 
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            CheckUtils.EnsureNotNull(calculationMonths, workingDayDefinitions);

            // One instant is shared by every month state produced by this call.
            DateTime now = DateTime.Now;

            IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>> result = new Dictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>>();

            foreach (IGrouping<long, WorkingDayDefinitionDto> workingDayDefinitionsOfStaff in
                     workingDayDefinitions
                         .ToLookup(workingDayDefinition => workingDayDefinition.StaffId).ToList())
            {
                long staffId = workingDayDefinitionsOfStaff.Key;

                IDictionary<CalculationMonthDto, MonthDefinitionDto> monthDefinitions = new Dictionary<CalculationMonthDto, MonthDefinitionDto>();

                // Sorting by date is required because SkipWhile and TakeWhile below select a
                // contiguous block of dates.
                IEnumerable<WorkingDayDefinitionDto> workingDayDefinitionsSortedByDate =
                    workingDayDefinitionsOfStaff.OrderBy(x =>
                        x.Date).ToList();

                foreach (CalculationMonthDto calculationMonth in calculationMonths)
                {
                    IDateFrame possibleDatesOfEvaluationMonth = GetPossibleDatesOfCalculationMonth(calculationMonth);

                    Date firstDateOfMonth, lastDateOfMonth;
                    MonthChronologicalStateType monthState;

                    switch (calculationMonth.Type)
                    {
                        case MonthType.CalendarMonth:
                        {
                            // Calendar months ignore the working-day definitions entirely, for
                            // boundaries and for state alike.
                            firstDateOfMonth = possibleDatesOfEvaluationMonth.FirstDate;
                            lastDateOfMonth = possibleDatesOfEvaluationMonth.LastDate;

                            // Calendar months compare against date boundaries. The month ends at
                            // the midnight after its last date, so any time on that day still
                            // counts as current.
                            if (now < firstDateOfMonth.DateTime)
                            {
                                monthState = MonthChronologicalStateType.ProspectiveMonth;
                            }
                            else if (now >= lastDateOfMonth.AddDays(1).DateTime)
                            {
                                monthState = MonthChronologicalStateType.PastMonth;
                            }
                            else
                            {
                                monthState = MonthChronologicalStateType.CurrentMonth;
                            }

                            break;
                        }
                        case MonthType.EvaluationMonth:
                        {
                            // Skips definitions before the month's possible dates and stops at the
                            // first one past them, giving the contiguous block of candidate days.
                            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitionOfTempMonth =
                                workingDayDefinitionsSortedByDate.SkipWhile(workingDayDefinition =>
                                        !possibleDatesOfEvaluationMonth.HasInside(workingDayDefinition.Date))
                                    .TakeWhile(workingDayDefinition =>
                                        possibleDatesOfEvaluationMonth.HasInside(workingDayDefinition.Date))
                                    .ToList();

                            // The first candidate date the contract's evaluation rule assigns to
                            // this month becomes the start.
                            firstDateOfMonth = GetFirstDateWithinMonth(calculationMonth.Year, calculationMonth.YearMonth,
                                workingDayDefinitionOfTempMonth);
                            // Scanning the same candidates in reverse yields the last date the
                            // rule assigns to this month.
                            lastDateOfMonth = GetFirstDateWithinMonth(calculationMonth.Year, calculationMonth.YearMonth,
                                workingDayDefinitionOfTempMonth.Reverse());

                            // The state uses the adjusted boundaries of the first and last days
                            // when they are available, not just the dates.
                            monthState = GetMonthStateForMonthDefinition(firstDateOfMonth, lastDateOfMonth, now,
                                workingDayDefinitionOfTempMonth);

                            break;
                        }
                        default:
                        {
                            throw new NotSupportedException($"not implemented for {calculationMonth.Type}");
                        }
                    }

                    MonthDefinitionDto monthDefinition = new MonthDefinitionDto
                    {
                        StaffId = staffId,
                        Year = calculationMonth.Year,
                        Month = calculationMonth.YearMonth,
                        FirstDayOfMonth = firstDateOfMonth,
                        LastDayOfMonth = lastDateOfMonth,
                        State = monthState
                    };

                    // Keyed by the calculation month object, so the dictionary depends on that
                    // type's equality.
                    monthDefinitions[calculationMonth] = monthDefinition;
                }
                
                result[staffId] = monthDefinitions;
            }

            return result;
        }
        
        public IEnumerable<MonthDefinitionDto> GetMonthDefinitions(CalculationMonthRangeDto calculationMonths, IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            CheckUtils.EnsureNotNull(calculationMonths, workingDayDefinitions);
            
            // Flattens the per-staff dictionaries into one list of month definitions.
            return GetMonthDefinitionsAsDictionary(calculationMonths, workingDayDefinitions).SelectMany(kvp => kvp.Value.Values).ToList();
        }

        public async Task<IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>>> GetMonthDefinitionsAsDictionaryAsync(CalculationMonthRangeDto calculationMonths, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(calculationMonths, staffIds);

            // One frame covering every month of the range, so a single definition query serves
            // them all.
            IDateFrame possibleDatesOfEvaluationMonths =
                GetPossibleDatesOfCalculationMonths(calculationMonths);

            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await GetWorkingDayDefinitionsAsync(staffIds, possibleDatesOfEvaluationMonths, cancellationToken);

            return GetMonthDefinitionsAsDictionary(calculationMonths, workingDayDefinitions);
        }
        
        public async Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsAsync(CalculationMonthRangeDto calculationMonths, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            return (await GetMonthDefinitionsAsDictionaryAsync(calculationMonths, staffIds, cancellationToken))
                .SelectMany(kvp => kvp.Value.Values).ToList();
        }
        
        public async Task<IDictionary<CalculationMonthDto, MonthDefinitionDto>> GetMonthDefinitionsAsDictionaryAsync(CalculationMonthRangeDto calculationMonths, long staffId, CancellationToken cancellationToken = default)
        {
            // Values.Single requires exactly one staff entry, which a single-staff query produces.
            return (await GetMonthDefinitionsAsDictionaryAsync(calculationMonths, staffId.ToEnumerable(), cancellationToken)).Values.Single();
        }

        public Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsAsync(
            CalculationMonthRangeDto calculationMonths, long staffId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(calculationMonths);

            return GetMonthDefinitionsAsync(calculationMonths, staffId.ToEnumerable(),
                cancellationToken);
        }

        public async Task<IDictionary<long, MonthDefinitionDto>> GetMonthDefinitionsAsDictionaryAsync(
            CalculationMonthDto calculationMonth, IEnumerable<long> staffIds,
            CancellationToken cancellationToken = default)
        {
            // Each staff member is reduced to its one month definition for the single requested
            // month.
            return (await GetMonthDefinitionsAsDictionaryAsync(calculationMonth.ToCalculationMonthRange(), staffIds, cancellationToken)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Values.Single());
        }

        public async Task<MonthDefinitionDto> GetMonthDefinitionAsync(CalculationMonthDto calculationMonth, long staffId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(calculationMonth);
            
            // Single throws unless the single-month, single-staff query yields exactly one
            // definition.
            return (await GetMonthDefinitionsAsync(calculationMonth.ToCalculationMonthRange(), staffId.ToEnumerable(), cancellationToken))
                .Single();
        }

        /// <summary>
        /// Returns the date of the first definition, in the given order, that its own effective
        /// evaluation rule places in the given month. Each day is judged by the contract in force
        /// on that day. Throws InvalidOperationException when no day qualifies, for example when
        /// the candidates are empty.
        /// </summary>
        private Date GetFirstDateWithinMonth(int year, YearMonth month,
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            CheckUtils.EnsureNotNull(workingDayDefinitions);

            foreach (WorkingDayDefinitionDto eachWorkingDay in workingDayDefinitions)
            {
                ContractEvaluationMonthTimeRangeDefinitionDto
                    contractEvaluationMonthTimeRangeDefinition =
                        GetEvaluationMonthTimeRangeDefinitionFromWorkingDayDefinition(eachWorkingDay);
                if (contractEvaluationMonthTimeRangeDefinition.IsDateWithinMonth(eachWorkingDay.Date, year, month))
                {
                    return eachWorkingDay.Date;
                }
            }

            throw new InvalidOperationException(
                "the first date within a month of a month definition could not be determined");
        }

        private ContractEvaluationMonthTimeRangeDefinitionDto
            GetEvaluationMonthTimeRangeDefinitionFromWorkingDayDefinition(
                WorkingDayDefinitionDto workingDayDefinition)
        {
            // Uses the contract's own evaluation rule unless there is no contract, no rule, or the
            // rule is already plain calendar month with first day of month. In those cases a fresh
            // calendar-month rule is used, so days without a contract follow calendar months.
            return workingDayDefinition.Contract != null &&
                   workingDayDefinition.Contract.EvaluationMonthTimeRangeDefinition != null &&
                   !(workingDayDefinition.Contract.EvaluationMonthTimeRangeDefinition.FirstDayType ==
                         FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth &&
                     workingDayDefinition.Contract.EvaluationMonthTimeRangeDefinition.MonthType ==
                         EvaluationMonthType.CalendarMonth)
                ? workingDayDefinition.Contract.EvaluationMonthTimeRangeDefinition
                : new ContractEvaluationMonthTimeRangeDefinitionDto
                {
                    MonthType = EvaluationMonthType.CalendarMonth,
                    FirstDayType = FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth,
                };
        }

        private MonthChronologicalStateType GetMonthStateForMonthDefinition(
            Date firstDateOfMonth, Date lastDateOfMonth, DateTime timestamp,
            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            // These dates came from the same candidate list, so First finds them.
            WorkingDayDefinitionDto firstWorkingDayDefinition =
                workingDayDefinitions.First(x => x.Date == firstDateOfMonth);
            WorkingDayDefinitionDto lastWorkingDayDefinition =
                workingDayDefinitions.First(x => x.Date == lastDateOfMonth);

            // Past once the last day's adjusted end has been reached; an end exactly at the
            // timestamp already counts as past.
            if (lastWorkingDayDefinition.IsValidityTimePeriodAvailable &&
                lastWorkingDayDefinition.AdjustedEndOfWorkingDay <= timestamp)
            {
                return MonthChronologicalStateType.PastMonth;
            }
            
            // Prospective while the first day's adjusted start still lies after the timestamp.
            if (firstWorkingDayDefinition.IsValidityTimePeriodAvailable &&
                     firstWorkingDayDefinition.AdjustedStartOfWorkingDay > timestamp)
            {
                return MonthChronologicalStateType.ProspectiveMonth;
            }

            // Current when both boundary days have periods and the timestamp lies between the
            // first start and the last end.
            if (firstWorkingDayDefinition.IsValidityTimePeriodAvailable &&
                lastWorkingDayDefinition.IsValidityTimePeriodAvailable &&
                     firstWorkingDayDefinition.AdjustedStartOfWorkingDay <= timestamp &&
                     lastWorkingDayDefinition.AdjustedEndOfWorkingDay > timestamp)
            {
                return MonthChronologicalStateType.CurrentMonth;
            }

            // Fallback when a boundary day lacks a validity period: the month is treated as
            // running from the day before its first date until the start of the second day after
            // its last date. For days 1 to 30 it counts as current from 00:00 on the last day of
            // the previous month until 00:00 on day 2 of the next month.
            Date firstDateOfForcedEvaluationMonth = firstDateOfMonth.ReduceDay();
            Date firstDateOfNextEvaluationMonth =
                lastDateOfMonth.AddDays(1).AddDays(1);
            
            if (firstDateOfNextEvaluationMonth.DateTime <= timestamp)
            {
                return MonthChronologicalStateType.PastMonth;
            }
            else if (firstDateOfForcedEvaluationMonth.DateTime > timestamp)
            {
                return MonthChronologicalStateType.ProspectiveMonth;
            }
            else
            {
                return MonthChronologicalStateType.CurrentMonth;
            }
        }
        
        /// <summary>
        /// Evaluates evaluation months from the month before the first working day to the month
        /// after the last. Only months whose date frame intersects the working days are kept. Month
        /// boundaries come only from the definitions passed in.
        /// </summary>
        public IEnumerable<MonthDefinitionDto> GetMonthDefinitionsOfWorkingDays(
            IDateFrame workingDays, IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions)
        {
            CheckUtils.EnsureNotNull(workingDays, workingDayDefinitions);

            Month firstMonth = new Month(workingDays.FirstDate.DateTime);
            Month lastMonth = new Month(workingDays.LastDate.DateTime);

            Month previousMonth = firstMonth.GetPreviousMonth();
            Month nextMonth = lastMonth.GetNextMonth();

            // The extra month on each side is included because an evaluation month can reach into
            // a neighbouring calendar month.
            CalculationMonthRangeDto calculationMonths = new CalculationMonthRangeDto(
                previousMonth.Year, previousMonth.YearMonth, nextMonth.Year, nextMonth.YearMonth,
                MonthType.EvaluationMonth);

            return GetMonthDefinitions(calculationMonths, workingDayDefinitions)
                .Where(monthDefinition =>
                    monthDefinition.ToDateFrame().IntersectsWith(workingDays)).ToList();
        }

        public async Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsOfWorkingDaysAsync(
            IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(workingDays, staffIds);

            // Loads definitions over the widened frame so the evaluation months touching the
            // working days have candidate days.
            IDateFrame possibleDatesOfEvaluationMonths = GetPossibleDatesOfCalculationMonths(workingDays);

            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions = await GetWorkingDayDefinitionsAsync(staffIds,
                possibleDatesOfEvaluationMonths, cancellationToken);

            return GetMonthDefinitionsOfWorkingDays(workingDays, workingDayDefinitions);
        }

        public async Task<MonthDefinitionDto> GetMonthDefinitionOfWorkingDayAsync(
            Date workingDay,
            long staffId, CancellationToken cancellationToken = default)
        {
            // Single requires exactly one month definition intersecting the given day.
            return (await GetMonthDefinitionsOfWorkingDaysAsync(workingDay.ToDateFrame(), staffId.ToEnumerable(), cancellationToken))
                .Single();
        }
        
        public async Task<IEnumerable<WorkingDayDto>> GetWorkingDaysOfTimestampAsync(IEnumerable<long> staffIds,
            DateTime timestamp, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds);

            // Used only when the definition is invalid, so the staff member is then reported on
            // the timestamp's calendar date.
            Date calendarDate = timestamp.ToItensoDate();

            IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions =
                await GetWorkingDayDefinitionsOfTimestampAsync(staffIds, timestamp, cancellationToken);

            IList<WorkingDayDto> result = new List<WorkingDayDto>();
            foreach (WorkingDayDefinitionDto workingDayDefinition in workingDayDefinitions)
            {
                WorkingDayDto workingDayDto = new WorkingDayDto
                {
                    StaffId = workingDayDefinition.StaffId,

                    Date = workingDayDefinition.IsValid
                        ? workingDayDefinition.Date
                        : calendarDate,
                };
                
                result.Add(workingDayDto);
            }

            return result;
        }

        public async Task<ContractDto?> GetCurrentContractOfStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // The current working day, not the calendar date, decides which contract is returned.
            // A shift that started before midnight still resolves to the previous day's contract.
            Date? currentWorkingDay = await GetWorkingDayOfTimestampAsync(staffId, DateTime.Now, cancellationToken);
            if (currentWorkingDay != null)
            {
                return await contractCore.GetContractOfStaffAsync(staffId, currentWorkingDay.Value, cancellationToken);
            }
            // Returns null when no working day could be determined for the current time.
            return null;
        }
    }
}
