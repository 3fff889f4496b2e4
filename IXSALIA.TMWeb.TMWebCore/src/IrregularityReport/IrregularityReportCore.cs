/*
 * Builds irregularity reports that list, for each working day and staff member, the time-tracking
 * problems found, together with whether a user has hidden each category. The public overloads only
 * decide which staff and which date frame to cover: one day or a calculation month, and one staff
 * member, all active staff or the active members of a staff group. All of them then call one
 * private generator. That generator removes hidden staff, obtains evaluated working days and
 * calculation bases for the frame plus the day before it, runs the Generate checks for every staff
 * member and day, attaches visibility from the hidden entries, and drops staff and days left
 * without irregularities. Each Generate check is stateless and returns null or an empty sequence
 * when it finds nothing.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Irregularity;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.IrregularityReport
{
    /// <summary>
    /// The only fields are the injected collaborators and the static logger, all read-only; every
    /// report is assembled from local variables within a single call.
    /// </summary>
    public class IrregularityReportCore : IIrregularityReportCore
    {
        /// <summary>
        /// Static and shared by all instances; it only records the case where more than one hidden
        /// entry matches the same irregularity type, staff member and day.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<IrregularityReportCore>();

        private readonly IIrregularityReportVisibilityCore irregularityReportVisibilityCore;
        private readonly IStaffCore staffCore;
        private readonly IStaffGroupCoreBase staffGroupCoreBase;
        private readonly IContractAnalysisCore contractAnalysisCore;
        /// <summary>
        /// Returns the evaluated working days and their calculation bases together from one call;
        /// the generator reads validity, evaluation results, time bookings and global parameters
        /// from this pair.
        /// </summary>
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationWithCalculationBaseCompositionCore;
        /// <summary>
        /// Used for two things: the list of booking types that count for the working time status,
        /// and the status replay inside the forgotten-bookings check.
        /// </summary>
        private readonly IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore;
        /// <summary>
        /// Supplies the ids of staff hidden from the report; it is asked only when a report is
        /// built with hiding enabled.
        /// </summary>
        private readonly IHiddenStaffInIrregularityReportCore hiddenStaffInIrregularityReportCore;

        public IrregularityReportCore(
            IIrregularityReportVisibilityCore irregularityReportVisibilityCore,
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            IContractAnalysisCore contractAnalysisCore,
            IWorkingDayCalculationCompositionCore workingDayCalculationWithCalculationBaseCompositionCore,
            IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore,
            IHiddenStaffInIrregularityReportCore hiddenStaffInIrregularityReportCore
        )
        {
            this.irregularityReportVisibilityCore = irregularityReportVisibilityCore;
            this.staffCore = staffCore;
            this.staffGroupCoreBase = staffGroupCoreBase;
            this.contractAnalysisCore = contractAnalysisCore;
            this.workingDayCalculationWithCalculationBaseCompositionCore = workingDayCalculationWithCalculationBaseCompositionCore;
            this.workingTimeStatusCalculationCore = workingTimeStatusCalculationCore;
            this.hiddenStaffInIrregularityReportCore = hiddenStaffInIrregularityReportCore;
        }

        /// <summary>
        /// Single-day report for one staff member. Hiding is off, so the person appears even when
        /// marked as hidden, and the frame contains only that day.
        /// </summary>
        public async Task<IrregularityReportDto> GenerateIrregularityReportAsync(
            IrregularityReportSettingsDto settings,
            Date workingDay,
            long staffId,
            CancellationToken cancellationToken = default
        ) => await GenerateIrregularityReportAsync(
            settings,
            new DateFrame(workingDay),
            staffIds: staffId.ToEnumerable(),
            isHidingStaff: false,
            cancellationToken
        );

        /// <summary>
        /// Single-day report across all active staff. Hiding is on, so marked staff are moved out
        /// of the rows and listed in the visibility information instead.
        /// </summary>
        public async Task<IrregularityReportDto> GenerateIrregularityReportAsync(
            IrregularityReportSettingsDto settings,
            Date workingDay,
            CancellationToken cancellationToken = default
        )
        {
            CheckUtils.EnsureNotNull(settings);

            var allStaffIds = await staffCore.GetIdsOfStaffAsync(staffActivity: true, cancellationToken);

            return await GenerateIrregularityReportAsync(
                settings,
                new DateFrame(workingDay),
                staffIds: allStaffIds,
                isHidingStaff: true,
                cancellationToken
            );
        }

        public async Task<IrregularityReportDto> GenerateIrregularityReportForStaffOfStaffGroupAsync(
            IrregularityReportSettingsDto settings,
            Date workingDay,
            long staffGroupId,
            CancellationToken cancellationToken = default
        )
        {
            CheckUtils.EnsureNotNull(settings);

            // Group membership is requested for today's date, not for the reported working day.
            var idsOfAssignedStaff =
                await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, DateTime.Now.ToItensoDate(), staffActivity: true, cancellationToken);

            return await GenerateIrregularityReportAsync(
                settings,
                new DateFrame(workingDay),
                staffIds: idsOfAssignedStaff,
                isHidingStaff: true,
                cancellationToken
            );
        }

        /// <summary>
        /// Month report for one staff member. The frame comes from that person's month definition
        /// instead of being built from the month value itself, so its first and last day are
        /// whatever the definition states.
        /// </summary>
        public async Task<IrregularityReportDto> GenerateIrregularityReportAsync(
            IrregularityReportSettingsDto settings,
            CalculationMonthDto calculationMonth,
            long staffId,
            CancellationToken cancellationToken = default
        )
        {
            // Only settings and month are checked for null; staffId is passed on unchecked.
            CheckUtils.EnsureNotNull(settings, calculationMonth);

            var calculationMonthDefinition = await contractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);

            return await GenerateIrregularityReportAsync(
                settings,
                calculationMonthDefinition.ToDateFrame(),
                staffIds: staffId.ToEnumerable(),
                isHidingStaff: false,
                cancellationToken
            );
        }

        public async Task<IrregularityReportDto> GenerateIrregularityReportAsync(
            IrregularityReportSettingsDto settings,
            CalculationMonthDto calculationMonth,
            CancellationToken cancellationToken = default
        )
        {
            CheckUtils.EnsureNotNull(settings, calculationMonth);

            var allStaffIds = await staffCore.GetIdsOfStaffAsync(staffActivity: true, cancellationToken);
            // With no active staff the result is an empty report, and neither the month
            // definitions nor the frame are computed.
            if (allStaffIds.Empty())
            {
                return new IrregularityReportDto();
            }

            // This nested dictionary holds the month definitions for every requested staff member
            // over the month range; each inner value carries a FirstDayOfMonth and a
            // LastDayOfMonth.
            var calculationMonthDefinitions =
                await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth.ToCalculationMonthRange(), allStaffIds, cancellationToken);
            // Staff can have different month definitions, so one frame is built from the earliest
            // first day to the latest last day across all of them. Example: one person's month
            // runs from the 1st to the 31st and another's from the 16th to the 15th of the
            // following month; the frame then runs from the 1st to that 15th. Days outside a
            // person's own month are still evaluated for that person.
            var presumablyMaximumDateFrame =
                new DateFrame
                (
                    calculationMonthDefinitions.Values.Min(x => x.Values.Min(y => y.FirstDayOfMonth)),
                    calculationMonthDefinitions.Values.Max(x => x.Values.Max(y => y.LastDayOfMonth))
                );

            return await GenerateIrregularityReportAsync(
                settings,
                presumablyMaximumDateFrame,
                staffIds: allStaffIds,
                isHidingStaff: true,
                cancellationToken
            );
        }

        /// <summary>
        /// Staff-group variant of the month report. It builds the frame the same way as the
        /// all-staff version, but only over the group's currently assigned active members.
        /// </summary>
        public async Task<IrregularityReportDto> GenerateIrregularityReportForStaffOfStaffGroupAsync(
            IrregularityReportSettingsDto settings,
            CalculationMonthDto calculationMonth,
            long staffGroupId,
            CancellationToken cancellationToken = default
        )
        {
            CheckUtils.EnsureNotNull(settings, calculationMonth);

            var idsOfAssignedStaff =
                await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, DateTime.Now.ToItensoDate(), staffActivity: true, cancellationToken);
            // An empty group returns an empty report before any month definitions are loaded.
            if (idsOfAssignedStaff.Empty())
            {
                return new IrregularityReportDto();
            }

            var calculationMonthDefinitions =
                await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth.ToCalculationMonthRange(), idsOfAssignedStaff, cancellationToken);
            var presumablyMaximumDateFrame =
                new DateFrame
                (
                    calculationMonthDefinitions.Values.Min(x => x.Values.Min(y => y.FirstDayOfMonth)),
                    calculationMonthDefinitions.Values.Max(x => x.Values.Max(y => y.LastDayOfMonth))
                );

            return await GenerateIrregularityReportAsync(
                settings,
                presumablyMaximumDateFrame,
                staffIds: idsOfAssignedStaff,
                isHidingStaff: true,
                cancellationToken
            );
        }

        /// <summary>
        /// The shared pipeline behind every public overload. The frame must list its days in
        /// ascending order, because the staff loop stops at the first day that reaches the current
        /// working day. staffIds is only the requested set; hiding may shrink it.
        /// </summary>
        private async Task<IrregularityReportDto> GenerateIrregularityReportAsync(
            IrregularityReportSettingsDto settings,
            IDateFrame workingDaysFrame,
            IEnumerable<long> staffIds,
            bool isHidingStaff,
            CancellationToken cancellationToken = default
        )
        {
            CheckUtils.EnsureNotNull(settings, workingDaysFrame, staffIds);

            // From here on only visible staff are evaluated; hidden ids are carried solely in the
            // returned visibility information.
            var staffVisibilityInformation = await GenerateStaffVisibilityInformationAsync(staffIds, isHidingStaff, cancellationToken);
            var idsOfRelevantStaff = staffVisibilityInformation.VisibleStaffIds;
            var staff = await staffCore.GetStaffAsync(idsOfRelevantStaff, cancellationToken);

            // The calculation covers one more day than the report, the day before the frame's
            // first day. Each reported day can then read its previous day's evaluation, which the
            // minimum rest period check needs.
            var workingDaysOfRelevantStaffForWorkingDayCalculation = GetRelevantWorkingDaysForWorkingDayCalculationForIrregularityReportGeneration(workingDaysFrame);
            // The evaluated days and the calculation bases are searched below by staff id and
            // date; each lookup uses Single, so each pair must occur exactly once.
            var (evaluatedWorkingDays, calculationBases) =
                await workingDayCalculationWithCalculationBaseCompositionCore.GetEvaluatedWorkingDaysWithCalculationBasesAsync(
                    idsOfRelevantStaff,
                    workingDaysOfRelevantStaffForWorkingDayCalculation,
                    overallSettings: new OverallWorkingDayCalculationCompositionSettingsDto { IsEvaluatingBreaksDependently = false },
                    isValidatingWorkingDayDefinitions: false,
                    cancellationToken
                );

            // Loaded once here and reused by the forgotten-bookings check for every staff member
            // and day.
            var relevantBookingTypesForWorkingTimeStatus = workingTimeStatusCalculationCore.GetRelevantBookingTypesForWorkingTimeStatus();

            // The hidden entries of all relevant staff over the whole frame, loaded in one call
            // and split by staff inside the loop.
            var hiddenIrregularitiesAllStaff =
                await irregularityReportVisibilityCore.GetHiddenEntriesForIrregularityReportAsync(workingDaysFrame, idsOfRelevantStaff, cancellationToken);

            // One timestamp for all staff, so that every person's cut-off day is worked out
            // against the same moment.
            var currentTimestamp = DateTime.Now;
            var workingDaysOfAllStaff = await contractAnalysisCore.GetWorkingDaysOfTimestampAsync(idsOfRelevantStaff, currentTimestamp, cancellationToken);

            // Creates an empty entry for every day of the frame and every visible staff member.
            // The loop fills these entries in place, and the final filtering removes the ones that
            // stay empty.
            var reportsOfWorkingDays = GenerateDefaultReportsOfWorkingDays(workingDaysFrame, idsOfRelevantStaff);

            foreach (var staffId in idsOfRelevantStaff)
            {
                // Holds the entry whose Date is this staff member's working day at the current
                // timestamp. Single throws unless exactly one entry matches the staff id.
                var isStaffActive = workingDaysOfAllStaff.Single(x => x.StaffId == staffId);

                // Maps each day of the frame to this staff member's entry. These are the same
                // objects held in reportsOfWorkingDays, so assigning to them fills the report
                // directly.
                IDictionary<Date, IrregularityReportOfStaffForWorkingDayDto> workingDaysWithIrregularitiesOfStaff = reportsOfWorkingDays
                    .ToDictionary(
                        reportOfWorkingDay => reportOfWorkingDay.WorkingDay,
                        reportOfWorkingDay => reportOfWorkingDay.StaffWithIrregularities.Single(staffEntryForWorkingDay => staffEntryForWorkingDay.StaffId == staffId)
                    );

                // Limited to one staff member, because GenerateIrregularityReportCategory rejects
                // a list that mixes staff.
                var hiddenIrregularitiesOfStaff = hiddenIrregularitiesAllStaff
                    .Where(x => x.StaffId == staffId)
                    .ToList();

                // Stops at the first day that is on or after the staff member's current working
                // day; the entries for later days stay empty. Example: if today's working day is
                // the 10th and the frame runs from the 1st to the 31st, only the 1st to the 9th
                // are evaluated.
                foreach (var workingDay in workingDaysFrame)
                {
                    if (isStaffActive.Date <= workingDay)
                    {
                        break;
                    }

                    var irregularityReportOfStaffForWorkingDay = workingDaysWithIrregularitiesOfStaff[workingDay];
                    // The previous day's evaluation exists because the calculation frame was
                    // extended by one day; it is used only for the rest period check.
                    var evaluatedWorkingDay = evaluatedWorkingDays.Single(x => x.StaffId == staffId && x.Date == workingDay.ReduceDay());
                    // Today's evaluation, from which every category except the rest period takes
                    // its input.
                    var evaluatedWorkingDayModifiable = evaluatedWorkingDays.Single(x => x.StaffId == staffId && x.Date == workingDay);
                    var calculationBase = calculationBases.Single(x => x.StaffId == staffId && x.Date == workingDay);

                    // The shift allocation check runs before the validity test, so it is reported
                    // even for days whose evaluation is invalid.
                    var missingExpectedShiftAllocationOfShiftScheduleIrregularity = GenerateMissingExpectedShiftAllocationOfShiftScheduleIrregularity(
                        workingDay,
                        staffId,
                        evaluatedWorkingDayModifiable.WorkingDayDefinition
                    );
                    irregularityReportOfStaffForWorkingDay.MissingExpectedShiftAllocationOfShiftScheduleIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType: IrregularityType.MissingExpectedShiftAllocationOfShiftSchedule,
                            workingDay,
                            irregularity: missingExpectedShiftAllocationOfShiftScheduleIrregularity,
                            hiddenIrregularitiesOfStaff
                        );

                    // Every further category needs a valid evaluation. For an invalid day only the
                    // shift category above is filled, and the other category properties of the
                    // entry are not assigned.
                    if (!evaluatedWorkingDayModifiable.IsValid)
                    {
                        continue;
                    }

                    // A null or empty value here means no irregularity. A category switched off in
                    // the settings keeps this default, and below it still receives a category
                    // object with no entries and its visibility.
                    MissingAllTimeBookingsIrregularityDto missingAllTimeBookingsIrregularity = null;
                    BookingTimeIrregularityDto bookingTimeIrregularity = null;
                    FlexiTimeIrregularityDto flexitimeIrregularity = null;
                    CoreTimeIrregularityDto coreTimeIrregularity = null;
                    IEnumerable<BreakIrregularityDto> breakIrregularities = Enumerable.Empty<BreakIrregularityDto>();
                    MaximumCreditedHoursViolationIrregularityDto maximumCreditedHoursViolationIrregularities = null;
                    MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto minimumRestPeriodBetweenWorkingDaysViolationIrregularities = null;
                    ForgottenSingleTimeBookingsIrregularityDto forgottenTimeBookingsIrregularity = null;
                    AbsenceWithTimeBookingsIrregularityDto absenceWithTimeBookingsIrregularity = null;
                    IEnumerable<LongBreakDurationIrregularityDto> longBreakDurationIrregularities = Enumerable.Empty<LongBreakDurationIrregularityDto>();
                    IEnumerable<FastSequenceOfTimeBookingsIrregularityDto> fastSequenceOfTimeBookingsIrregularities = Enumerable.Empty<FastSequenceOfTimeBookingsIrregularityDto>();
                    ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto existingTimeBookingsOnNoneAllocatedWorkingDayIrregularity = null;

                    if (evaluatedWorkingDayModifiable.IsValid)
                    {
                        var workingTimePeriodsOfWorkingDay =
                            evaluatedWorkingDayModifiable.WorkingDayDefinition.RelevantWorkSchedule.WorkingTimePeriods.GetWorkingTimePeriodsForWorkingDay(
                                evaluatedWorkingDayModifiable.WorkingDayDefinition.ConfiguredValidityTimePeriod
                            );

                        // Like the forgotten-bookings, absence, long-break, fast-sequence and
                        // non-working-day checks, this one has no settings flag around it. Only
                        // the period-violation categories and the rest period are switched on and
                        // off by settings.
                        missingAllTimeBookingsIrregularity =
                            GenerateMissingAllTimeBookingsIrregularity(
                                workingDay,
                                staffId,
                                evaluatedWorkingDayModifiable.Evaluation.AllocatedWorkingDayAppraisal,
                                evaluatedWorkingDayModifiable.Evaluation.AbsenceEvaluation,
                                evaluatedWorkingDayModifiable.Evaluation.AreAnyTimeBookingsAvailable
                            );

                        // Booking time, flexitime and core time each read the violations of their
                        // own period from the working time periods evaluation.
                        if (settings.PeriodViolationIrregularities.IsGeneratingBookingTimeIrregularities)
                        {
                            bookingTimeIrregularity =
                                GeneratesBookingTimeIrregularities(
                                    workingDay,
                                    staffId,
                                    evaluatedWorkingDayModifiable.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod.Violations
                                );
                        }

                        if (settings.PeriodViolationIrregularities.IsGeneratingFlexitimeIrregularities)
                        {
                            flexitimeIrregularity =
                                GeneratesFlexitimeIrregularities(
                                    workingDay,
                                    staffId,
                                    evaluatedWorkingDayModifiable.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Violations
                                );
                        }

                        if (settings.PeriodViolationIrregularities.IsGeneratingCoreTimeIrregularities)
                        {
                            coreTimeIrregularity =
                                GeneratesCoreTimeIrregularities(
                                    workingDay,
                                    staffId,
                                    evaluatedWorkingDayModifiable.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Violations,
                                    evaluatedWorkingDayModifiable.Evaluation.AbsenceEvaluation,
                                    evaluatedWorkingDayModifiable.Evaluation.AreAllTimeBookingPairsValid
                                );
                        }

                        // May yield several entries, one for each break type with a positive
                        // correction.
                        if (settings.PeriodViolationIrregularities.IsGeneratingBreakIrregularities)
                        {
                            breakIrregularities =
                                GenerateBreakIrregularities(
                                    workingDay,
                                    staffId,
                                    evaluatedWorkingDayModifiable.Evaluation.AbsenceEvaluation,
                                    evaluatedWorkingDayModifiable.Evaluation.BreakEvaluation
                                );
                        }

                        if (settings.PeriodViolationIrregularities.IsGeneratingMaximumCreditedHoursIrregularities)
                        {
                            maximumCreditedHoursViolationIrregularities =
                                GenerateMaximumCreditedHoursViolationIrregularity(
                                    workingDay,
                                    staffId,
                                    evaluatedWorkingDayModifiable.Evaluation.MaximumCreditedHoursCalculationResult
                                );
                        }

                        // Works on the raw time bookings of the calculation base rather than on
                        // the evaluation. The past-day flag decides whether the status replay
                        // inside the check is applied.
                        forgottenTimeBookingsIrregularity =
                            GenerateForgottenSingleTimeBookingsIrregularity(
                                workingDay,
                                staffId,
                                calculationBase.TimeBookings,
                                isPastWorkingDay: evaluatedWorkingDayModifiable.WorkingDayDefinition.IsPastWorkingDay,
                                relevantBookingTypesForWorkingTimeStatus
                            );

                        absenceWithTimeBookingsIrregularity =
                            GenerateAbsenceWithTimeBookingsIrregularity(
                                workingDay,
                                staffId,
                                evaluatedWorkingDayModifiable.Evaluation.AbsenceEvaluation,
                                evaluatedWorkingDayModifiable.Evaluation.AreAnyTimeBookingsAvailable,
                                evaluatedWorkingDayModifiable.Evaluation.AllocatedTime
                            );

                        // The long-break limit and the fast-sequence interval below come from the
                        // calculation base's global evaluation parameters.
                        longBreakDurationIrregularities =
                            GenerateLongBreakDurationIrregularities(
                                workingDay,
                                staffId,
                                evaluatedWorkingDayModifiable.Evaluation.BookedBreaks,
                                calculationBase.GlobalEvaluationParameters.LongBreakDuration
                            );

                        fastSequenceOfTimeBookingsIrregularities =
                            GenerateFastSequenceOfTimeBookingsIrregularities(
                                workingDay,
                                staffId,
                                calculationBase.TimeBookings,
                                calculationBase.GlobalEvaluationParameters.FastSequenceOfTimeBookingsDuration
                            );

                        // The settings flag is passed in rather than checked here, because it only
                        // suppresses the irregularity together with the schedule's
                        // IsEvaluatingOnNonWorkingDay.
                        existingTimeBookingsOnNoneAllocatedWorkingDayIrregularity =
                            GenerateExistingTimeBookingsDespiteNonWorkingDayIrregularity(
                                workingDay,
                                staffId,
                                evaluatedWorkingDayModifiable.Evaluation.AreAnyTimeBookingsAvailable,
                                evaluatedWorkingDayModifiable.Evaluation.AllocatedWorkingDayAppraisal,
                                calculationBase.IsMandatoryOvertimeUsedOnNonWorkingDay,
                                isGeneratingIrregularitiesForWorkingTimeOnNonWorkingDay: settings.PeriodViolationIrregularities.IsGeneratingIrregularitiesForWorkingTimeOnNonWorkingDay,
                                isEvaluatingOnNonWorkingDay: evaluatedWorkingDayModifiable.WorkingDayDefinition.RelevantWorkSchedule.IsEvaluatingOnNonWorkingDay
                            );

                        // The rest period needs the previous day to be valid as well; otherwise
                        // this category stays null.
                        if (evaluatedWorkingDay.IsValid)
                        {
                            if (settings.PeriodViolationIrregularities.IsGeneratingMinimumRestPeriodBetweenWorkingDaysIrregularities)
                            {
                                minimumRestPeriodBetweenWorkingDaysViolationIrregularities =
                                    GenerateMinimumRestPeriodBetweenWorkingDaysViolationIrregularity(
                                        workingDay,
                                        staffId,
                                        endOfCreditedWorkedTimePreviousWorkingDay: evaluatedWorkingDay.Evaluation.EndOfCreditedWorkedTime,
                                        startOfCreditedWorkedTimeThisWorkingDay: evaluatedWorkingDayModifiable.Evaluation.StartOfCreditedWorkedTime,
                                        calculationBase.GlobalEvaluationParameters.MinimumRestPeriodBetweenWorkingDays
                                    );
                            }
                        }
                    }

                    // Each category is built with the hidden entries of its own type, so hiding
                    // one type on a day leaves the visibility of the other types unchanged.
                    irregularityReportOfStaffForWorkingDay.MissingTimeBookingIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.MissingAllTimeBookings,
                            workingDay,
                            irregularity: missingAllTimeBookingsIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.BookingTimeViolationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.BookingTimePeriodViolation,
                            workingDay,
                            irregularity: bookingTimeIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.FlexitimeViolationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.FlexitimePeriodViolation,
                            workingDay,
                            irregularity: flexitimeIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.CoreTimeViolationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.CoreTimePeriodViolation,
                            workingDay,
                            irregularity: coreTimeIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.BreakViolationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.BreakViolation,
                            workingDay,
                            irregularities: breakIrregularities,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.MaximumCreditedHoursViolationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.MaximumCreditedHoursViolation,
                            workingDay,
                            irregularity: maximumCreditedHoursViolationIrregularities,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.MinimumRestPeriodBetweenWorkingDaysViolationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.MinimumRestPeriodBetweenWorkingDaysViolation,
                            workingDay,
                            irregularity: minimumRestPeriodBetweenWorkingDaysViolationIrregularities,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.ForgottenSingleTimeBookingsIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.ForgottenSingleTimeBookings,
                            workingDay,
                            irregularity: forgottenTimeBookingsIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.AbsenceWithTimeBookingsIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.AbsenceWithTimeBookings,
                            workingDay,
                            irregularity: absenceWithTimeBookingsIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.LongBreakDurationIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.LongBreakDuration,
                            workingDay,
                            irregularities: longBreakDurationIrregularities,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.FastSequenceOfTimeBookingsIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.FastSequenceOfTimeBookings,
                            workingDay,
                            irregularities: fastSequenceOfTimeBookingsIrregularities,
                            hiddenIrregularitiesOfStaff
                        );
                    irregularityReportOfStaffForWorkingDay.ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularities =
                        GenerateIrregularityReportCategory(
                            irregularityType:
                            IrregularityType.ExistingTimeBookingsOnNoneAllocatedWorkingDay,
                            workingDay,
                            irregularity: existingTimeBookingsOnNoneAllocatedWorkingDayIrregularity,
                            hiddenIrregularitiesOfStaff
                        );
                }
            }

            // First removes the staff entries for which AreIrregularitiesExisting is false, then
            // drops every day that has no staff left.
            foreach (var irregularityReportOfWorkingDay in reportsOfWorkingDays)
            {
                irregularityReportOfWorkingDay.StaffWithIrregularities =
                    irregularityReportOfWorkingDay.StaffWithIrregularities.Where(x => x.AreIrregularitiesExisting()).ToList();
            }

            reportsOfWorkingDays = reportsOfWorkingDays.Where(x => x.StaffWithIrregularities.Any()).ToList();

            // Staff holds the details of every visible staff member, including those whose rows
            // were all filtered out.
            return new IrregularityReportDto
            {
                Staff = staff,
                WorkingDays = reportsOfWorkingDays,
                StaffVisibility = staffVisibilityInformation
            };
        }

        /// <summary>
        /// With hiding on, Except and Intersect split the ids into visible and hidden, and both
        /// LINQ operators also drop duplicate ids. Example: ids 1, 2, 3 with hidden ids 2 and 9
        /// give visible 1 and 3 and hidden 2. With hiding off, the ids pass through unchanged and
        /// the hidden list is empty.
        /// </summary>
        private async Task<StaffVisibilityInformationDto> GenerateStaffVisibilityInformationAsync(
            IEnumerable<long> staffIds,
            bool isHidingStaff,
            CancellationToken cancellationToken = default
        )
        {
            CheckUtils.EnsureNotNull(staffIds);

            if (isHidingStaff)
            {
                var idsOfHiddenStaff = await hiddenStaffInIrregularityReportCore.GetIdsOfHiddenStaffAsync(cancellationToken);

                return new StaffVisibilityInformationDto
                {
                    VisibleStaffIds = staffIds.Except(idsOfHiddenStaff).ToList(),
                    HiddenStaffIds = staffIds.Intersect(idsOfHiddenStaff).ToList()
                };
            }

            return new StaffVisibilityInformationDto
            {
                VisibleStaffIds = staffIds,
                HiddenStaffIds = Enumerable.Empty<long>()
            };
        }

        /// <summary>
        /// Moves the start back by one day and keeps the end. Example: a frame from the 1st to the
        /// 31st becomes the last day of the previous month through the 31st.
        /// </summary>
        private static IDateFrame GetRelevantWorkingDaysForWorkingDayCalculationForIrregularityReportGeneration(IDateFrame workingDays)
        {
            CheckUtils.EnsureNotNull(workingDays);

            return new DateFrame(workingDays.FirstDate.ReduceDay(), workingDays.LastDate);
        }

        /// <summary>
        /// ToList builds the rows once. Without it, each enumeration would run Select again and
        /// create new objects, and the values written by the staff loop would be lost. Example: 3
        /// days and 2 staff give 3 day objects with 2 staff entries each.
        /// </summary>
        private static IEnumerable<IrregularityReportForWorkingDayDto> GenerateDefaultReportsOfWorkingDays(
            IDateFrame workingDays,
            IEnumerable<long> staffIds
        ) =>
            workingDays
                .Select(
                    workingDay => new IrregularityReportForWorkingDayDto(workingDay)
                    {
                        StaffWithIrregularities =
                            staffIds.Select(staffId => new IrregularityReportOfStaffForWorkingDayDto(staffId)).ToList()
                    }
                )
                .ToList();

        /// <summary>
        /// Wraps a single irregularity that may be null. Null becomes an empty sequence, so the
        /// category is still created with its visibility but lists nothing.
        /// </summary>
        private IrregularityReportCategoryDto<IrregularityDtoT> GenerateIrregularityReportCategory<IrregularityDtoT>(
            IrregularityType irregularityType,
            Date workingDay,
            IrregularityDtoT irregularity,
            IEnumerable<HiddenIrregularitiesForIrregularityReportDto> hiddenIrregularitiesOfStaff
        ) where IrregularityDtoT : IrregularityOfIrregularityReportDto =>
            GenerateIrregularityReportCategory(
                irregularityType,
                workingDay,
                irregularities: irregularity?.ToEnumerable() ?? Enumerable.Empty<IrregularityDtoT>(),
                hiddenIrregularitiesOfStaff
            );

        /// <summary>
        /// Keeps the staff member's hidden entries of this type whose day range contains the
        /// working day. The first of them, or null when there is none, is parsed into the
        /// category's visibility; the irregularities are passed through unfiltered.
        /// </summary>
        private IrregularityReportCategoryDto<IrregularityDtoT> GenerateIrregularityReportCategory<IrregularityDtoT>(
            IrregularityType irregularityType,
            Date workingDay,
            IEnumerable<IrregularityDtoT> irregularities,
            IEnumerable<HiddenIrregularitiesForIrregularityReportDto> hiddenIrregularitiesOfStaff
        ) where IrregularityDtoT : IrregularityOfIrregularityReportDto
        {
            CheckUtils.EnsureNotNull(irregularities, hiddenIrregularitiesOfStaff);
            // The caller must pass entries of a single staff member, which the staff loop ensures
            // by filtering beforehand.
            if (!hiddenIrregularitiesOfStaff.AllEqual(x => x.StaffId))
            {
                throw new ArgumentException("all hidden irregularities do not refer to the same staff");
            }

            var filteredHiddenIrregularities =
                hiddenIrregularitiesOfStaff
                    .Where(x => x.IrregularityType == irregularityType && x.WorkingDays.HasInside(workingDay))
                    .ToList();

            // Overlapping hidden entries are only logged. The first match still decides
            // visibility, and First cannot fail here because the count is above one.
            if (filteredHiddenIrregularities.Count() > 1)
            {
                logger.Error($"There is more than one hidden irregularity existent at {workingDay} for staff {filteredHiddenIrregularities.First().StaffId} of type {irregularityType}!");
            }

            return new IrregularityReportCategoryDto<IrregularityDtoT>(irregularityType)
            {
                Irregularities = irregularities,
                Visibility = VisibilityOfIrregularityDto.Parse(filteredHiddenIrregularities.FirstOrDefault())
            };
        }

        /// <summary>
        /// Reports missing bookings only when the day is allocated (appraisal other than None), the
        /// staff member is not absent all day, and no time booking exists. Example: an allocated
        /// day with a half-day absence and no bookings gives an irregularity; the same day with a
        /// full-day absence gives null.
        /// </summary>
        public MissingAllTimeBookingsIrregularityDto GenerateMissingAllTimeBookingsIrregularity(
            Date workingDay,
            long staffId,
            AllocatedWorkingDayAppraisalType allocatedWorkingDayAppraisal,
            AbsenceEvaluationOfWorkingDayDto absenceEvaluationOfWorkingDay,
            bool areTimeBookingsAvailableOnWorkingDay
        )
        {
            CheckUtils.EnsureNotNull(absenceEvaluationOfWorkingDay);

            if (
                (allocatedWorkingDayAppraisal == AllocatedWorkingDayAppraisalType.None
                 || absenceEvaluationOfWorkingDay.IsFullDayAbsent)
                || areTimeBookingsAvailableOnWorkingDay
            )
            {
                return null;
            }

            return new MissingAllTimeBookingsIrregularityDto { WorkingDay = workingDay, StaffId = staffId };
        }

        /// <summary>
        /// Returns one irregularity carrying the total violation duration when the booking time
        /// period reports violations, otherwise null.
        /// </summary>
        private static BookingTimeIrregularityDto GeneratesBookingTimeIrregularities(
            Date workingDay,
            long staffId,
            WorkingTimePeriodViolationDto bookingTimePeriodViolations
        )
        {
            if (bookingTimePeriodViolations.AreViolationsExisting)
            {
                return new BookingTimeIrregularityDto
                {
                    StaffId = staffId,
                    WorkingDay = workingDay,
                    ViolationDuration = bookingTimePeriodViolations.TotalViolation
                };
            }

            return null;
        }

        /// <summary>
        /// Same rule as for booking time, applied to the flexitime period's violations.
        /// </summary>
        private static FlexiTimeIrregularityDto GeneratesFlexitimeIrregularities(
            Date workingDay,
            long staffId,
            WorkingTimePeriodViolationDto flexitimePeriodViolations
        )
        {
            if (flexitimePeriodViolations.AreViolationsExisting)
            {
                return new FlexiTimeIrregularityDto
                {
                    StaffId = staffId,
                    WorkingDay = workingDay,
                    ViolationDuration = flexitimePeriodViolations.TotalViolation
                };
            }

            return null;
        }

        /// <summary>
        /// Returns null unless core time violations exist and all time booking pairs are valid. The
        /// day's evaluated absences are attached next to the violation duration.
        /// </summary>
        private static CoreTimeIrregularityDto GeneratesCoreTimeIrregularities(
            Date workingDay,
            long staffId,
            WorkingTimePeriodViolationDto coreTimePeriodViolations,
            AbsenceEvaluationOfWorkingDayDto absenceEvaluation,
            bool areAllTimeBookingPairsValid
        )
        {
            if (!coreTimePeriodViolations.AreViolationsExisting || !areAllTimeBookingPairsValid)
            {
                return null;
            }

            return new CoreTimeIrregularityDto
            {
                StaffId = staffId,
                WorkingDay = workingDay,
                ViolationDuration = coreTimePeriodViolations.TotalViolation,
                AbsenceEvaluations = absenceEvaluation.EvaluatedAbsences
            };
        }

        /// <summary>
        /// A full-day absence gives no break irregularities. Every break type except LunchBreak is
        /// checked: its regular and informative break time corrections are added up, and a positive
        /// sum becomes one irregularity. Example: corrections of 10 and 5 minutes give a 15-minute
        /// violation; two zero corrections give none.
        /// </summary>
        public IEnumerable<BreakIrregularityDto> GenerateBreakIrregularities(
            Date workingDay,
            long staffId,
            AbsenceEvaluationOfWorkingDayDto absenceEvaluationOfWorkingDay,
            BreakEvaluationDto breakEvaluation
        )
        {
            CheckUtils.EnsureNotNull(absenceEvaluationOfWorkingDay, breakEvaluation);

            if (absenceEvaluationOfWorkingDay.IsFullDayAbsent)
            {
                return Enumerable.Empty<BreakIrregularityDto>();
            }

            IList<BreakIrregularityDto> breakViolationIrregularities = new List<BreakIrregularityDto>();

            // Goes through every value of BreakType, so a new break type is checked automatically
            // unless it is excluded here as well.
            foreach (var breakType in EnumUtils.GetValues<BreakType>())
            {
                if (breakType == BreakType.LunchBreak)
                {
                    continue;
                }

                var evaluationOfBreakType = breakEvaluation.GetEvaluationOfBreakType(breakType);
                var breakViolation = evaluationOfBreakType.BreakTimeCorrection + evaluationOfBreakType.InformativeBreakTimeCorrection;

                if (breakViolation > TimeSpan.Zero)
                {
                    breakViolationIrregularities.Add(
                        new BreakIrregularityDto
                        {
                            StaffId = staffId,
                            WorkingDay = workingDay,
                            ViolationDuration = breakViolation,
                            BreakType = breakType,
                            EvaluatedAbsences = absenceEvaluationOfWorkingDay.EvaluatedAbsences
                        }
                    );
                }
            }

            return breakViolationIrregularities;
        }

        /// <summary>
        /// A missing result or a carryover of zero or less returns null. Otherwise the carryover
        /// becomes the violation duration, e.g. a carryover of 30 minutes gives a 30-minute
        /// irregularity.
        /// </summary>
        public MaximumCreditedHoursViolationIrregularityDto GenerateMaximumCreditedHoursViolationIrregularity(
            Date workingDay,
            long staffId,
            MaximumCreditedHoursCalculationResultDto maximumCreditedHoursCalculationResult
        )
        {
            if (maximumCreditedHoursCalculationResult == null || maximumCreditedHoursCalculationResult.Carryover <= TimeSpan.Zero)
            {
                return null;
            }

            return new MaximumCreditedHoursViolationIrregularityDto
            {
                WorkingDay = workingDay,
                StaffId = staffId,
                ViolationDuration = maximumCreditedHoursCalculationResult.Carryover
            };
        }

        /// <summary>
        /// Compares the rest between the end of credited work on the previous day and the start of
        /// credited work on this day against the configured minimum. A negative minimum, or a
        /// previous end that lies after this start, throws.
        /// </summary>
        public MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto GenerateMinimumRestPeriodBetweenWorkingDaysViolationIrregularity(
            Date workingDay,
            long staffId,
            DateTime? endOfCreditedWorkedTimePreviousWorkingDay,
            DateTime? startOfCreditedWorkedTimeThisWorkingDay,
            TimeSpan minimumRestPeriodBetweenWorkingDays
        )
        {
            if (minimumRestPeriodBetweenWorkingDays < TimeSpan.Zero)
            {
                throw new ArgumentException($"The minimum rest period can not be negative", nameof(minimumRestPeriodBetweenWorkingDays));
            }

            // Comparing nullable DateTime values yields false when either side is null, so this
            // throws only when both values are present and out of order.
            if (endOfCreditedWorkedTimePreviousWorkingDay > startOfCreditedWorkedTimeThisWorkingDay)
            {
                throw new ArgumentException($"Credited worked time can not be started before previous credited worked time ended", nameof(startOfCreditedWorkedTimeThisWorkingDay));
            }

            // Without credited work on either day there is nothing to compare, so no irregularity
            // is reported.
            if (!endOfCreditedWorkedTimePreviousWorkingDay.HasValue || !startOfCreditedWorkedTimeThisWorkingDay.HasValue)
            {
                return null;
            }

            // Example: the previous day ends at 22:00 and this day starts at 06:00, giving 8 hours
            // of rest. With a minimum of 11 hours the violation is 3 hours. Rest exactly equal to
            // the minimum gives null.
            var actualRestTimeBetweenWorkingDays = startOfCreditedWorkedTimeThisWorkingDay.Value.Subtract(endOfCreditedWorkedTimePreviousWorkingDay.Value);
            if (actualRestTimeBetweenWorkingDays < minimumRestPeriodBetweenWorkingDays)
            {
                return new MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto
                {
                    WorkingDay = workingDay,
                    StaffId = staffId,
                    ViolationDuration = minimumRestPeriodBetweenWorkingDays.Subtract(actualRestTimeBetweenWorkingDays)
                };
            }

            return null;
        }

        /// <summary>
        /// Applies several checks to the day's booking types in timestamp order and returns the
        /// same irregularity object at the first check that matches; null means none matched. Empty
        /// bookings return null at once, so every later First and Last has at least one element.
        /// </summary>
        public ForgottenSingleTimeBookingsIrregularityDto GenerateForgottenSingleTimeBookingsIrregularity(
            Date workingDay,
            long staffId,
            IEnumerable<CalculationTimeBookingDto> timeBookings,
            bool isPastWorkingDay,
            IEnumerable<BookingType> relevantBookingTypesForWorkingTimeStatus
        )
        {
            CheckUtils.EnsureNotNull(timeBookings, relevantBookingTypesForWorkingTimeStatus);

            if (timeBookings.Empty())
            {
                return null;
            }

            var irregularity = new ForgottenSingleTimeBookingsIrregularityDto { WorkingDay = workingDay, StaffId = staffId };

            var orderedBookingTypes = timeBookings.OrderBy(t => t.CalculationTimestamp).Select(timeBooking => timeBooking.BookingType).ToList();
            // Example: three bookings, all CommonWorkBooking, give an odd count and an
            // irregularity; two such bookings move on to the next checks.
            if (orderedBookingTypes.All(bookingType => bookingType == BookingType.CommonWorkBooking) && orderedBookingTypes.Count() % 2 == 1)
            {
                return irregularity;
            }

            // A day that starts with a Work booking or ends with a Break booking counts as an
            // irregularity.
            if (orderedBookingTypes.First() == BookingType.Work || orderedBookingTypes.Last() == BookingType.Break)
            {
                return irregularity;
            }

            // Only booking types that count for the working time status take part in the repeat
            // check and the status replay; the order among them is preserved.
            var orderedBookingTypesOnlyWithRelevantBookingTypes =
                orderedBookingTypes
                    .Where(bookingType => relevantBookingTypesForWorkingTimeStatus.Contains(bookingType))
                    .ToList();

            // Example: Work, Break, Break contains a repeated Break and is an irregularity; Work,
            // CommonWorkBooking, CommonWorkBooking is not.
            if (IsAnyBookingTypeFollowedBySameBookingType(orderedBookingTypesOnlyWithRelevantBookingTypes))
            {
                return irregularity;
            }

            // Only for past days: the filtered types are replayed starting from NoWorkingTime.
            // Ending in WorkingTime or Break is an irregularity; ending in NoWorkingTime, or in
            // any status the switch does not list, moves on to the next checks.
            if (isPastWorkingDay)
            {
                var currentWorkingTimeStatus =
                    workingTimeStatusCalculationCore.CalculateWorkingStatus(WorkingTimeStatusType.NoWorkingTime, orderedBookingTypesOnlyWithRelevantBookingTypes);
                switch (currentWorkingTimeStatus)
                {
                    case WorkingTimeStatusType.NoWorkingTime:
                        break;
                    case WorkingTimeStatusType.WorkingTime:
                    case WorkingTimeStatusType.Break:
                        return irregularity;
                }
            }

            // Looks at the bookings before the first Break. When there are any, all are
            // CommonWorkBooking and their count is odd, the day is an irregularity. Example:
            // CommonWorkBooking, Break has one such booking, so an irregularity is returned.
            if (orderedBookingTypes.Contains(BookingType.Break))
            {
                var bookedTimeBookingsUntilNextBreak = orderedBookingTypes.TakeWhile(x => x != BookingType.Break).ToList();
                if (bookedTimeBookingsUntilNextBreak.Any())
                {
                    var anyTimeBookingsUntilNextBreakNotSetByUser = bookedTimeBookingsUntilNextBreak.All(x => x == BookingType.CommonWorkBooking);
                    if (anyTimeBookingsUntilNextBreakNotSetByUser && bookedTimeBookingsUntilNextBreak.Count % 2 == 1)
                    {
                        return irregularity;
                    }
                }
            }

            // The same look at the bookings before the first Work, but here an even count triggers
            // the irregularity. Example: CommonWorkBooking, CommonWorkBooking, Work gives two, an
            // irregularity; CommonWorkBooking, Work gives one, so the method goes on to return
            // null.
            if (orderedBookingTypes.Contains(BookingType.Work))
            {
                var bookedTimeBookingsUntilNextWork = orderedBookingTypes.TakeWhile(x => x != BookingType.Work).ToList();
                if (bookedTimeBookingsUntilNextWork.Any())
                {
                    var anyTimeBookingsUntilNextWorkNotSetByUser = bookedTimeBookingsUntilNextWork.All(x => x == BookingType.CommonWorkBooking);
                    if (anyTimeBookingsUntilNextWorkNotSetByUser && bookedTimeBookingsUntilNextWork.Count % 2 == 0)
                    {
                        return irregularity;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when two neighbouring entries share a type other than CommonWorkBooking. Fewer than
        /// two entries return false. Example: Work, CommonWorkBooking, Work returns false, because
        /// only direct neighbours are compared.
        /// </summary>
        private static bool IsAnyBookingTypeFollowedBySameBookingType(IEnumerable<BookingType> bookingTypes)
        {
            CheckUtils.EnsureNotNull(bookingTypes);

            if (bookingTypes.Count() < 2)
            {
                return false;
            }

            var lastBookingType = bookingTypes.First();
            foreach (var bookingType in bookingTypes.Skip(1))
            {
                if (bookingType != BookingType.CommonWorkBooking && lastBookingType == bookingType)
                {
                    return true;
                }

                lastBookingType = bookingType;
            }

            return false;
        }

        /// <summary>
        /// Rejects a negative allocated time, then reports an irregularity only when time bookings
        /// exist and the staff member is absent all day.
        /// </summary>
        public AbsenceWithTimeBookingsIrregularityDto GenerateAbsenceWithTimeBookingsIrregularity(
            Date workingDay,
            long staffId,
            AbsenceEvaluationOfWorkingDayDto absenceEvaluationOfWorkingDay,
            bool areTimeBookingsAvailable,
            TimeSpan allocatedTime
        )
        {
            if (allocatedTime < TimeSpan.Zero)
            {
                throw new ArgumentException($"The allocated time can not be negative", nameof(allocatedTime));
            }

            if (areTimeBookingsAvailable && absenceEvaluationOfWorkingDay.IsFullDayAbsent)
            {
                return new AbsenceWithTimeBookingsIrregularityDto { WorkingDay = workingDay, StaffId = staffId };
            }

            return null;
        }

        /// <summary>
        /// Each booked break of this working day that is strictly longer than the maximum gives one
        /// entry. Example: with a maximum of 60 minutes, breaks of 45, 60 and 75 minutes give one
        /// entry, for the 75-minute break. Breaks whose WorkingDay is a different day are ignored.
        /// </summary>
        public IEnumerable<LongBreakDurationIrregularityDto> GenerateLongBreakDurationIrregularities(
            Date workingDay,
            long staffId,
            IEnumerable<BookedBreakDto> bookedBreaks,
            TimeSpan maximumBreakDuration
        )
        {
            CheckUtils.EnsureNotNull(bookedBreaks);

            if (maximumBreakDuration < TimeSpan.Zero)
            {
                throw new ArgumentException($"The maximum duration of one break can not be negative", nameof(maximumBreakDuration));
            }

            return
                bookedBreaks
                    .Where(b => b.Duration > maximumBreakDuration && b.WorkingDay == workingDay)
                    .Select(
                        bookedBreak => new LongBreakDurationIrregularityDto
                        {
                            WorkingDay = workingDay,
                            StaffId = staffId,
                            BookedBreak = bookedBreak
                        }
                    )
                    .ToList();
        }

        /// <summary>
        /// Sorts the bookings by calculation timestamp and reports every pair of consecutive
        /// bookings whose gap is at or below the given duration. A negative duration throws.
        /// </summary>
        public IEnumerable<FastSequenceOfTimeBookingsIrregularityDto> GenerateFastSequenceOfTimeBookingsIrregularities(
            Date workingDay,
            long staffId,
            IEnumerable<CalculationTimeBookingDto> timeBookingsOfWorkingDay,
            TimeSpan tooFastSequenceDuration
        )
        {
            CheckUtils.EnsureNotNull(timeBookingsOfWorkingDay);

            if (tooFastSequenceDuration < TimeSpan.Zero)
            {
                throw new ArgumentException($"The allowed duration between two time bookings must be non-negative", nameof(tooFastSequenceDuration));
            }

            var fastSequenceOfTimeBookingsIrregularities = new List<FastSequenceOfTimeBookingsIrregularityDto>();
            // With fewer than two bookings there is no pair, so the result is an empty list.
            if (timeBookingsOfWorkingDay.Count() > 1)
            {
                var orderedTimeBookings = timeBookingsOfWorkingDay.OrderBy(t => t.CalculationTimestamp);

                CalculationTimeBookingDto previousTimeBookingDto = null;
                foreach (var timeBookingDto in orderedTimeBookings)
                {
                    if (previousTimeBookingDto != null)
                    {
                        var durationBetweenTimeBookings = timeBookingDto.CalculationTimestamp.Subtract(previousTimeBookingDto.CalculationTimestamp);
                        // The bound is inclusive. Example: with a one-minute limit, bookings at
                        // 08:00:00, 08:00:30 and 08:01:30 give one entry for the first pair; the
                        // second gap of exactly 60 seconds gives another. A booking can therefore
                        // appear in two neighbouring pairs.
                        if (durationBetweenTimeBookings <= tooFastSequenceDuration)
                        {
                            fastSequenceOfTimeBookingsIrregularities.Add(
                                new FastSequenceOfTimeBookingsIrregularityDto
                                {
                                    FirstTimeBooking = previousTimeBookingDto,
                                    SecondTimeBooking = timeBookingDto,
                                    StaffId = staffId,
                                    WorkingDay = workingDay
                                }
                            );
                        }
                    }

                    previousTimeBookingDto = timeBookingDto;
                }
            }

            return fastSequenceOfTimeBookingsIrregularities;
        }

        /// <summary>
        /// Reports time bookings on a day whose appraisal is None. The irregularity is suppressed
        /// when mandatory overtime was used that day, or when the setting is off while the schedule
        /// evaluates non-working days.
        /// </summary>
        public ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto GenerateExistingTimeBookingsDespiteNonWorkingDayIrregularity(
            Date workingDay,
            long staffId,
            bool areAnyTimeBookingsAvailable,
            AllocatedWorkingDayAppraisalType allocatedWorkingDayAppraisalType,
            bool isMandatoryOvertimeUsedOnNonWorkingDay,
            bool isGeneratingIrregularitiesForWorkingTimeOnNonWorkingDay,
            bool isEvaluatingOnNonWorkingDay
        )
        {
            // Since && binds tighter than ||, the last clause means (setting off and evaluating
            // on). Example: bookings, appraisal None, no overtime, setting off, evaluation on
            // gives null; the same with evaluation off gives an irregularity.
            if (!areAnyTimeBookingsAvailable
                || allocatedWorkingDayAppraisalType != AllocatedWorkingDayAppraisalType.None
                || isMandatoryOvertimeUsedOnNonWorkingDay
                || !isGeneratingIrregularitiesForWorkingTimeOnNonWorkingDay && isEvaluatingOnNonWorkingDay)
            {
                return null;
            }

            return new ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto
            {
                WorkingDay = workingDay,
                StaffId = staffId
            };
        }

        /// <summary>
        /// Flags a day whose definition has a shift schedule but no shift group, and carries that
        /// schedule in the irregularity. Any other combination returns null.
        /// </summary>
        public MissingExpectedShiftAllocationOfShiftScheduleIrregularityDto GenerateMissingExpectedShiftAllocationOfShiftScheduleIrregularity(
            Date workingDay,
            long staffId,
            WorkingDayDefinitionDto workingDayDefinition
        )
        {
            if (workingDayDefinition.ShiftSchedule != null && workingDayDefinition.ShiftGroup == null)
            {
                return new MissingExpectedShiftAllocationOfShiftScheduleIrregularityDto
                {
                    WorkingDay = workingDay,
                    StaffId = staffId,
                    ShiftSchedule = workingDayDefinition.ShiftSchedule
                };
            }

            return null;
        }
    }
}
