/*
 * Builds a per-staff, per-working-day shift configuration overview. For each day it resolves the
 * staff member's contract, shift schedule and assigned shift group, then the daily shift schedule
 * picked from the group's repeating sequence and its daily work schedule, and records the booking
 * start and end times. The public entry method fetches all calculation data once into the overview
 * and precomputes validity flags per id. It then walks every configuration entry through a chain
 * of checks, stopping at the first failing one and recording why in WorkingDayValidity. After the
 * regular daily shift schedule is chosen, holiday settings and then weekday settings can swap in a
 * deviant one, whose booking frame replaces the stored times.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.Configuration;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;
using IXSALIA.TMWeb.TMWebShift.Extension.Core.License;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LocalShiftGroupAssignmentsForStaffAndShiftSchedule = 
    IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment.ShiftGroupAssignmentsForStaffAndShiftSchedule;
using ShiftScheduleCalculationDtos =
    IXSALIA.TMWeb.TMWebModel.Schedules.Shift.ShiftCalculationDtos;
using ShiftConfigurationEvaluationCoreBase = 
    IXSALIA.TMWeb.TMWebCore.Shift.ShiftConfigurationEvaluationCoreBase;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
    /// <summary>
    /// Results are built fresh on each call, and the validity and index helpers read no instance
    /// fields, so they can be called on their own.
    /// </summary>
    public class ShiftConfigurationEvaluationCore : IShiftConfigurationEvaluationCore, IShiftConfigurationEvaluationCoreBase
    {
        /// <summary>
        /// Supplies, in one call, every calculation collection for a set of shift schedule ids;
        /// only SetCalculationDtosAsync uses it.
        /// </summary>
        private readonly IShiftScheduleCore shiftScheduleCore;
        /// <summary>
        /// Gives, per staff member and shift schedule, the shift group assigned on a given working
        /// day.
        /// </summary>
        private readonly IShiftGroupAssignmentCore shiftGroupAssignmentCore;
        /// <summary>
        /// Reports per staff id whether the staff member is a shift worker; staff who are not get
        /// NoShiftWorker.
        /// </summary>
        private readonly IStaffShiftLicenseCore staffShiftLicenseCore;

        /// <summary>
        /// Keeps the three services for the entry method; nothing is validated here.
        /// </summary>
        public ShiftConfigurationEvaluationCore(
            IShiftScheduleCore shiftScheduleCore,
            IShiftGroupAssignmentCore shiftGroupAssignmentCore,
            IStaffShiftLicenseCore staffShiftLicenseCore)
        {
            this.shiftScheduleCore = shiftScheduleCore;
            this.shiftGroupAssignmentCore = shiftGroupAssignmentCore;
            this.staffShiftLicenseCore = staffShiftLicenseCore;
        }

        /// <summary>
        /// Returns the overview with one configuration per staff id and working day, as produced by
        /// the generator, with each entry's WorkingDayValidity and resolved ids filled in below.
        /// Holidays are matched to staff by StaffId.
        /// </summary>
        public async Task<ShiftConfigurationOverviewDto> GetConfigurationOverviewForStaffAsync(
            IEnumerable<long> staffIds,
            IDateFrame workingDays,
            IEnumerable<ContractAssignmentDto> relevantContractAssignments,
            IEnumerable<HolidayOfStaffDto> holidays,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, workingDays, relevantContractAssignments, holidays);

            // create and initialize configuration overview with WorkingDayValidityType 'Invalid'
            var configurationOverview = ShiftConfigurationEvaluationCoreBase.GenerateEmptyShiftConfigurationOverviewDto(staffIds, workingDays);

            // Contracts without a contract object or without a shift schedule contribute no id,
            // and the same id can appear once per contract that references it.
            var nullableShiftScheduleIds = relevantContractAssignments
                .Select(contractAssignment => contractAssignment.Contract?.ShiftScheduleId)
                .Where(nullableShiftScheduleId => nullableShiftScheduleId.HasValue);
            var shiftScheduleIds = nullableShiftScheduleIds.Select(nullableShiftScheduleId => nullableShiftScheduleId.Value).ToList();

            // If no contract references a shift schedule, nothing is fetched and every entry keeps
            // the initial validity set by the generator.
            if(shiftScheduleIds.Empty())
            {
                return configurationOverview;
            }

            // Grouping by StaffId gives one ContractAssignmentsOfStaffDto per staff member, which
            // later resolves the contract in force on a given working day.
            var groupedContractAssignments = relevantContractAssignments.GroupBy(contractAssignment => contractAssignment.StaffId);
            var contractAssignmentsOfStaff = groupedContractAssignments.Select(
                groupedContractAssignments => 
                    new ContractAssignmentsOfStaffDto(groupedContractAssignments.Key, groupedContractAssignments)
            ).ToList();

            // Must run before the dictionaries below, which read the collections this call fills
            // in.
            await SetCalculationDtosAsync(configurationOverview, shiftScheduleIds, cancellationToken);

            // Keys here are shift group ids, each paired with the result of
            // IsShiftGroupValidForCalculation; ToDictionary throws on a duplicate id, so fetched
            // ids must be unique.
            var isShiftScheduleValidByShiftScheduleId = configurationOverview.ShiftGroups
                .ToDictionary(shiftGroup => shiftGroup.Id, shiftGroup => IsShiftGroupValidForCalculation(shiftGroup));

            var isShiftSequenceDefinitionValidByShiftSequenceDefinitionId = configurationOverview.ShiftSequenceDefinitions
                .ToDictionary(shiftSequenceDefinition => shiftSequenceDefinition.Id, shiftSequenceDefinition => IsShiftSequenceDefinitionValidForCalculation(shiftSequenceDefinition));

            // Validity is computed once per id rather than per working day, because many entries
            // share the same group, definition and daily schedule.
            var isDailyShiftScheduleValidByDailyShiftScheduleId = configurationOverview.DailyShiftSchedules
                .ToDictionary(dailyShiftSchedule => dailyShiftSchedule.Id, dailyShiftSchedule => IsDailyShiftScheduleValidForCalculation(dailyShiftSchedule));

            // One call covers all staff and schedules; the loop later picks the entry matching
            // staff and schedule and asks it for the group on each day.
            var shiftGroupAssignmentsForStaff = await shiftGroupAssignmentCore.GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(
                staffIds, shiftScheduleIds, workingDays, cancellationToken);

            // A lookup yields an empty sequence for staff without holidays, so the deviant check
            // below needs no special case for them.
            var holidaysOfStaff = holidays.ToLookup(holiday => holiday.StaffId);

            var shiftWorkerStateByStaffId = await staffShiftLicenseCore.GetShiftWorkerStateForStaffAsync(staffIds, cancellationToken);

            // set working day validities and actual times of working days for each shift configuration
            foreach (ShiftConfigurationOfSingleStaffAndWorkingDayDto currentConfiguration in configurationOverview.Configuration)
            {
                // With no contract assignments for the staff, or no contract on this day, the day
                // is marked ContractIsNotAvailable.
                var contractOfWorkingDayForCurrentStaff = 
                    contractAssignmentsOfStaff
                        .FirstOrDefault(x => x.StaffId == currentConfiguration.StaffId)
                        ?.GetContract(currentConfiguration.WorkingDay);

                if (contractOfWorkingDayForCurrentStaff == null)
                {
                    // relevant shift schedule could not be determined (no contract, no shift schedule assigned, or inactive shift schedule)
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.ContractIsNotAvailable;
                    continue;
                }

                // A contract exists for the day but names no shift schedule.
                if (!contractOfWorkingDayForCurrentStaff.ShiftScheduleId.HasValue)
                {
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.WorkScheduleForContractIsNotAvailable;
                    continue;
                }

                // Staff whose shift worker state is false are excluded even when everything else
                // is configured.
                if (!shiftWorkerStateByStaffId[currentConfiguration.StaffId])
                {
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.NoShiftWorker;
                    continue;
                }

                // From here on, each id is written to the entry as soon as it is resolved, so an
                // entry that fails a later check still shows how far resolution got.
                var idOfAssignedShiftSchedule = contractOfWorkingDayForCurrentStaff.ShiftScheduleId.Value;

                currentConfiguration.ShiftScheduleId = idOfAssignedShiftSchedule;

                // Falls back to a new default settings object, so the deviant lookup below always
                // gets non-null settings; whether it finds a deviation then depends on that
                // object's Holidays and Weekdays values.
                var shiftSequenceDefinitionSettings = configurationOverview.ShiftSequenceDefinitionSettings.FirstOrDefault(
                    x => x.ShiftScheduleId == idOfAssignedShiftSchedule)
                    ?? new CalculationShiftSequenceDefinitionSettingsDto();

                // Matches on both the staff id and the schedule just stored on the entry; a
                // missing assignment gives null, the same as no group on that day.
                var idOfAssignedShiftGroup = shiftGroupAssignmentsForStaff
                    .FirstOrDefault(x => x.StaffId == currentConfiguration.StaffId && x.ShiftScheduleId == currentConfiguration.ShiftScheduleId)
                    ?.GetIdOfAssignedShiftGroup(currentConfiguration.WorkingDay);

                if (!idOfAssignedShiftGroup.HasValue)
                {
                    // staff does currently not have a valid assigment to a shift schedule on the current working day
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule;
                    continue;
                }

                // First throws if the assigned group id is absent from the fetched groups. The
                // definition id is read before the group's validity check but used only after it.
                var idOfAssignedShiftSequenceDefinition = configurationOverview.ShiftGroups.First(
                        x => x.Id == idOfAssignedShiftGroup)
                    .ShiftSequenceDefinitionId;

                currentConfiguration.ShiftGroupId = idOfAssignedShiftGroup;


                // A valid group guarantees that SequenceStartDate and ShiftSequenceDefinitionId
                // have values, which the .Value reads below rely on.
                var isValidAssignedShiftGroup = isShiftScheduleValidByShiftScheduleId[idOfAssignedShiftGroup.Value];

                if (!isValidAssignedShiftGroup)
                {
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule;
                    continue;
                }

                var shiftSequence = configurationOverview.ShiftSequenceDefinitions.First(
                    x => x.Id == idOfAssignedShiftSequenceDefinition).ShiftSequence;

                currentConfiguration.ShiftSequenceDefinitionId = idOfAssignedShiftSequenceDefinition;

                var isValidAssignedShiftSequenceDefinition = isShiftSequenceDefinitionValidByShiftSequenceDefinitionId[idOfAssignedShiftSequenceDefinition.Value];

                if (!isValidAssignedShiftSequenceDefinition)
                {
                    // An invalid definition is reported with the same validity value as an invalid
                    // group.
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule;
                    continue;
                }

                // Picks the entry at this working day's position in the sequence, counted from the
                // group's start date.
                var idOfAssignedDailyShiftSchedule = GetAssignedDailyShiftScheduleOfShiftSequence(
                    shiftSequence,
                    configurationOverview.ShiftGroups.First(x => x.Id == idOfAssignedShiftGroup)
                        .SequenceStartDate.Value,
                    currentConfiguration.WorkingDay);

                // Leaves WorkingDayValidity at the value it had on entry, with no reason recorded.
                if (!idOfAssignedDailyShiftSchedule.HasValue)
                {
                    continue;
                }

                var assignedDailyShiftSchedule = configurationOverview.DailyShiftSchedules.First(
                    x => x.Id == idOfAssignedDailyShiftSchedule);

                currentConfiguration.DailyShiftScheduleId = idOfAssignedDailyShiftSchedule;

                var isValidAssignedDailyShiftSchedule = isDailyShiftScheduleValidByDailyShiftScheduleId[idOfAssignedDailyShiftSchedule.Value];

                if (!isValidAssignedDailyShiftSchedule)
                {
                    // An invalid daily shift schedule is also reported as an invalid group.
                    currentConfiguration.WorkingDayValidity = WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule;
                    continue;
                }

                // Valid daily shift schedules always have a DailyWorkScheduleId, so this .Value
                // read is covered by the check above.
                var idOfAssignedDailyWorkSchedule = assignedDailyShiftSchedule.DailyWorkScheduleId.Value;

                currentConfiguration.DailyWorkScheduleId = idOfAssignedDailyWorkSchedule;

                // ToTimeFrame places the schedule's booking frame on this working day; its start
                // and end may fall on different calendar days, which the deviant checks examine.
                var originalBookingTimeFrameOfRegularShift = assignedDailyShiftSchedule.BookingTimeFrame.ToTimeFrame(
                    currentConfiguration.WorkingDay);

                currentConfiguration.ConfiguredStartOfWorkingDay = originalBookingTimeFrameOfRegularShift.StartInterval;
                currentConfiguration.ConfiguredEndOfWorkingDay = originalBookingTimeFrameOfRegularShift.EndInterval;

                // NOTE possible midnight split adaption for shifts overlapping multiple computing days
                var idOfDeviantDailyShiftSchedule = GetDeviantAssignedDailyShiftSchedule(
                    originalBookingTimeFrameOfRegularShift,
                    holidaysOfStaff[currentConfiguration.StaffId],
                    shiftSequenceDefinitionSettings);

                if(idOfDeviantDailyShiftSchedule.HasValue)
                {
                    // The deviant schedule fully replaces the regular one: it is revalidated and
                    // supplies its own work schedule and booking times.
                    idOfAssignedDailyShiftSchedule = idOfDeviantDailyShiftSchedule.Value;

                    currentConfiguration.DailyShiftScheduleId = idOfAssignedDailyShiftSchedule;

                    // if deviant shift schedule has been applied, reload calculation settings.
                    assignedDailyShiftSchedule = configurationOverview.DailyShiftSchedules.First(
                        x => x.Id == idOfAssignedDailyShiftSchedule);

                    isValidAssignedDailyShiftSchedule = isDailyShiftScheduleValidByDailyShiftScheduleId[idOfAssignedDailyShiftSchedule.Value];

                    if (!isValidAssignedDailyShiftSchedule)
                    {
                        currentConfiguration.WorkingDayValidity = WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule;
                        // The entry then carries the deviant schedule id but still the regular
                        // work schedule id and times, because those are overwritten only below.
                        continue;
                    }

                    idOfAssignedDailyWorkSchedule = assignedDailyShiftSchedule.DailyWorkScheduleId.Value;

                    currentConfiguration.DailyWorkScheduleId = idOfAssignedDailyWorkSchedule;

                    // overwrite start/end with values of deviant schedule calculation settings.
                    var updatedBookingTimeFrame = assignedDailyShiftSchedule.BookingTimeFrame.ToTimeFrame(
                        currentConfiguration.WorkingDay);

                    currentConfiguration.ConfiguredStartOfWorkingDay = updatedBookingTimeFrame.StartInterval;
                    currentConfiguration.ConfiguredEndOfWorkingDay = updatedBookingTimeFrame.EndInterval;
                }

                // Reached only after every check passed, with or without a deviation.
                currentConfiguration.WorkingDayValidity = WorkingDayValidityType.Valid;
            }

            return configurationOverview;
        }

        /// <summary>
        /// Copies the six collections of one fetch into the overview, replacing whatever the
        /// generator put there.
        /// </summary>
        private async Task SetCalculationDtosAsync(ShiftConfigurationOverviewDto configurationOverview, IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(configurationOverview, shiftScheduleIds);

            ShiftScheduleCalculationDtos calculationDtos =
                await shiftScheduleCore.GetCalculationDtosForShiftSchedulesAsync(shiftScheduleIds, cancellationToken);

            configurationOverview.ShiftSchedules = calculationDtos.ShiftSchedules;
            configurationOverview.ShiftGroups = calculationDtos.ShiftGroups;
            configurationOverview.ShiftSequenceDefinitions = calculationDtos.ShiftSequenceDefinitions;
            configurationOverview.ShiftSequenceDefinitionSettings = calculationDtos.ShiftSequenceDefinitionSettings;
            configurationOverview.DailyShiftSchedules = calculationDtos.DailyShiftSchedules;
            configurationOverview.DailyWorkSchedules = calculationDtos.DailyWorkSchedules;
        }

        /// <summary>
        /// The loop relies on both values: the start date anchors the sequence index and the
        /// definition id locates the sequence.
        /// </summary>
        public bool IsShiftGroupValidForCalculation(CalculationShiftGroupDto shiftGroup)
        {
            CheckUtils.EnsureNotNull(shiftGroup);

            if (!shiftGroup.SequenceStartDate.HasValue)
            {
                return false;
            }

            if (!shiftGroup.ShiftSequenceDefinitionId.HasValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A sequence with any unset entry is invalid, and so is an empty sequence, which would make
        /// the index calculation throw.
        /// </summary>
        public bool IsShiftSequenceDefinitionValidForCalculation(CalculationShiftSequenceDefinitionDto shiftSequenceDefinition)
        {
            CheckUtils.EnsureNotNull(shiftSequenceDefinition);

            // All returns true for an empty sequence, so the Empty test below is what rejects it.
            var isShiftSequenceComplete = shiftSequenceDefinition
                .ShiftSequence
                .All(nullableDailyWorkSchedule => nullableDailyWorkSchedule.HasValue);
            if (!isShiftSequenceComplete || shiftSequenceDefinition.ShiftSequence.Empty())
            {
                return false;
            }

            return true;
        }

        public bool IsDailyShiftScheduleValidForCalculation(CalculationDailyShiftScheduleDto dailyShiftSchedule)
        {
            CheckUtils.EnsureNotNull(dailyShiftSchedule);

            if (!dailyShiftSchedule.DailyWorkScheduleId.HasValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the sequence entry for relevantDate, where index 0 falls on sequenceStartDate
        /// and the sequence repeats every length days in both directions; an empty sequence throws
        /// ArgumentException.
        /// </summary>
        public long? GetAssignedDailyShiftScheduleOfShiftSequence(
            IEnumerable<long?> shiftSequence,
            Date sequenceStartDate,
            Date relevantDate)
        {
            CheckUtils.EnsureNotNull(shiftSequence);

            // The sequence is enumerated here and again by ElementAt, so it must yield the same
            // items each time.
            var shiftSequenceLength = shiftSequence.Count();

            if (shiftSequenceLength == 0)
            {
                throw new ArgumentException("shift sequence must not be empty");
            }


            // Whole days since DateTime tick zero, with integer division dropping any time of day;
            // day numbers are never negative, so each % result lies between 0 and length minus 1.
            var daysFromEpochToSequenceStartDate = sequenceStartDate.DateTime.Ticks / TimeSpan.TicksPerDay;
            var remainderOfShiftSequenceStart = daysFromEpochToSequenceStartDate % shiftSequenceLength;

            var daysFromEpochToRelevantDate = relevantDate.DateTime.Ticks / TimeSpan.TicksPerDay;
            // This equals (relevant day minus start day) mod length. Example: with length 3, start
            // day 10 gives remainder 1, and relevant day 14 gives (2 - 1) % 3 = 1, so index 1,
            // matching 4 days after the start.
            var remainderOfDifferenceBetweenSequenceStartDateAndRelevantDate =
                (daysFromEpochToRelevantDate % shiftSequenceLength - remainderOfShiftSequenceStart) % shiftSequenceLength;


            // C# % keeps the dividend's sign, so dates before the start give negative values.
            // Example: relevant day 9 gives (0 - 1) % 3 = -1, plus 3 is 2, so one day before the
            // start maps to the last entry.
            if (remainderOfDifferenceBetweenSequenceStartDateAndRelevantDate < 0)
            {
                remainderOfDifferenceBetweenSequenceStartDateAndRelevantDate += shiftSequenceLength;
            }

            return shiftSequence.ElementAt((int)remainderOfDifferenceBetweenSequenceStartDateAndRelevantDate);

        }

        /// <summary>
        /// Returns the deviant daily shift schedule id for the given regular booking frame, or null
        /// when none applies; a holiday match wins over a weekday match.
        /// </summary>
        public long? GetDeviantAssignedDailyShiftSchedule(
            ITimeFrame bookingTimePeriodOfRegularShift,
            IEnumerable<HolidayDto> holidays,
            CalculationShiftSequenceDefinitionSettingsDto shiftSequenceDefinitionSettings = null)
        {
            CheckUtils.EnsureNotNull(bookingTimePeriodOfRegularShift, holidays);

            if(shiftSequenceDefinitionSettings == null)
            {
                // Without shift sequence settings there are no deviant calculation settings for shift schedules
                return null;
            }

            // Null Holidays or Weekdays settings simply skip that check.
            if(shiftSequenceDefinitionSettings.Holidays != null)
            {
                var idOfHolidaySchedule = GetDeviantAssignedDailyShiftScheduleBasedOnHolidaySettings(shiftSequenceDefinitionSettings.Holidays, bookingTimePeriodOfRegularShift, holidays);
           
                // A holiday check that finds nothing falls through to the weekday check.
                if (idOfHolidaySchedule.HasValue)
                {
                    return idOfHolidaySchedule.Value;
                }
            }

            if (shiftSequenceDefinitionSettings.Weekdays != null)
            {
                var idOfWeekdaySchedule = GetDeviantAssignedDailyShiftScheduleBasedOnWeekdaySettings(shiftSequenceDefinitionSettings.Weekdays, bookingTimePeriodOfRegularShift);
 
                if (idOfWeekdaySchedule.HasValue)
                {
                    return idOfWeekdaySchedule.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the calendar dates on which the booking frame starts and ends against the staff
        /// holidays; with no holiday on either date the result is null for every intersection type.
        /// </summary>
        private long? GetDeviantAssignedDailyShiftScheduleBasedOnHolidaySettings(
            CalculationShiftSequenceDefinitionHolidaySettingsDto holidaysSettings,
            ITimeFrame bookingTimePeriodOfRegularShift,
            IEnumerable<HolidayDto> holidays)
        {
            CheckUtils.EnsureNotNull(holidays, bookingTimePeriodOfRegularShift, holidays);

            // The start comes from StartInterval and the end from End; for a shift within one day
            // both give the same date, so both entries test the same holiday.
            var startDate = bookingTimePeriodOfRegularShift.StartInterval.ToItensoDate();
            var endDate = bookingTimePeriodOfRegularShift.End.ToItensoDate();

            // Because the start date is tested first, End returns null for a shift that starts and
            // ends on the same holiday.
            var datesToCheck = new[] { (date: startDate, isStartDate: true), (date: endDate, isStartDate: false) };

            foreach (var (date, isStartDate) in datesToCheck)
            {
                if (holidays.Any(holiday => holiday.Date == date))
                {
                    switch (holidaysSettings.IntersectionType)
                    {
                        // The first entry is the start date and the second the end date of the
                        // booking frame. Start matches only when the shift starts on a holiday.
                        // StartOrEnd matches if either day is a holiday. End matches only when
                        // the end date is a holiday and the start date is not.
                        case ShiftCalenderDayIntersectionType.Start when isStartDate:
                        case ShiftCalenderDayIntersectionType.StartOrEnd:
                            return holidaysSettings.DailyShiftScheduleId;

                        // A Start match on the end date does not qualify; a holiday on the start
                        // date rules End out.
                        case ShiftCalenderDayIntersectionType.Start:
                            break;

                        case ShiftCalenderDayIntersectionType.End when isStartDate:
                            return null;

                        case ShiftCalenderDayIntersectionType.End:
                            return holidaysSettings.DailyShiftScheduleId;
                        // This throws only when a date is a holiday, so an unhandled intersection
                        // type has no effect on days without holidays.
                        default:
                            throw new NotImplementedException($"not implemented for {holidaysSettings.IntersectionType}");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same scheme as the holiday check, keyed on the weekday flags of the days on which the
        /// booking frame starts and ends.
        /// </summary>
        private long? GetDeviantAssignedDailyShiftScheduleBasedOnWeekdaySettings(
            CalculationShiftSequenceDefinitionWeekdaySettingsDto weekdaysSettings,
            ITimeFrame bookingTimePeriodOfRegularShift)
        {
            // Maps a weekday to its flag in the settings; a true flag means that day may trigger
            // the deviant schedule.
            bool ShouldDeviantDailyShiftScheduleBeUsedForIntersectionWithDayOfWeek(DayOfWeek dayOfWeek) =>
                dayOfWeek switch
                {
                    DayOfWeek.Monday => weekdaysSettings.Monday,
                    DayOfWeek.Tuesday => weekdaysSettings.Tuesday,
                    DayOfWeek.Wednesday => weekdaysSettings.Wednesday,
                    DayOfWeek.Thursday => weekdaysSettings.Thursday,
                    DayOfWeek.Friday => weekdaysSettings.Friday,
                    DayOfWeek.Saturday => weekdaysSettings.Saturday,
                    DayOfWeek.Sunday => weekdaysSettings.Sunday,
                    _ => throw new NotImplementedException($"not implemented for {dayOfWeek}"),
                };

            // The local function above is only declared, so this null check still runs before any
            // settings are read.
            CheckUtils.EnsureNotNull(weekdaysSettings, bookingTimePeriodOfRegularShift);


            // Example: a shift from Monday 22:00 to Tuesday 06:00 with only Tuesday flagged.
            // Monday is skipped; Tuesday is flagged, so End and StartOrEnd return the deviant id,
            // while Start hits break and the method returns null.
            var daysOfWeekBeforeAndAfterMidnight = new[]
            {
                (dayOfWeek: bookingTimePeriodOfRegularShift.StartInterval.DayOfWeek, beforeMidnight: true),
                (dayOfWeek: bookingTimePeriodOfRegularShift.End.DayOfWeek, beforeMidnight: false),
            };

            foreach (var (dayOfWeek, beforeMidnight) in daysOfWeekBeforeAndAfterMidnight)
            {
                if (ShouldDeviantDailyShiftScheduleBeUsedForIntersectionWithDayOfWeek(dayOfWeek))
                {
                    switch (weekdaysSettings.IntersectionType)
                    {
                        // These cases follow the same rules as the holiday check: Start looks
                        // only at the weekday before midnight, and End matches only the
                        // weekday after it when the weekday before it is not flagged. If start
                        // and end are on the same weekday, End never matches.
                        case ShiftCalenderDayIntersectionType.Start when beforeMidnight:
                        case ShiftCalenderDayIntersectionType.StartOrEnd:
                            return weekdaysSettings.DailyShiftScheduleId;

                        case ShiftCalenderDayIntersectionType.Start:
                            break;

                        case ShiftCalenderDayIntersectionType.End when beforeMidnight:
                            return null;

                        case ShiftCalenderDayIntersectionType.End:
                            return weekdaysSettings.DailyShiftScheduleId;

                        default:
                            throw new NotImplementedException($"not implemented for {weekdaysSettings.IntersectionType}");
                    }
                }

            }

            return null;
        }
    }
}
