using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day
{
    /// <summary>
    /// Static checks that a daily work schedule or template is consistent, plus helpers that place
    /// clock times onto a concrete working day.
    /// </summary>
    public static class DailyWorkScheduleUtils
    {
        [PublicAPI]
        public static void CheckIsDailyWorkScheduleValid([NotNull] [ItemNotNull] DailyWorkScheduleDto dailyWorkSchedule)
        {
            CheckUtils.EnsureNotNull(dailyWorkSchedule);

            // Zero allocated time is accepted; only negative values are rejected.
            if (dailyWorkSchedule.AllocatedTime < TimeSpan.Zero)
            {
                throw new DailyWorkScheduleNotValidException();
            }

            // Checks run in a fixed order and the first failure decides which exception type the
            // caller sees.
            if (!AreDefinedBreaksValid(dailyWorkSchedule))
            {
                throw new DefinedBreaksAreInvalidException();
            }

            if (!AreWorkingTimePeriodsValidAtAnyWorkingDay(dailyWorkSchedule.WorkingTimePeriods))
            {
                throw new WorkingTimePeriodsAreInvalidException();
            }

            // Violation settings are optional, and a missing object is not an error.
            if (dailyWorkSchedule.ViolationSettings != null && !AreWorkingTimePeriodsViolationSettingsValid(dailyWorkSchedule.ViolationSettings))
            {
                throw new WorkingTimePeriodsViolationSettingsAreInvalidException();
            }
        }

        [PublicAPI]
        public static bool AreDefinedBreaksValid([NotNull] [ItemNotNull] this DailyWorkScheduleDto dailyWorkSchedule)
        {
            CheckUtils.EnsureNotNull(dailyWorkSchedule);

            // Any failing sub-check makes the whole break definition invalid; the remaining checks
            // are skipped.
            if (!AreDurationsOfFlexibleBreaksValid(dailyWorkSchedule.DefinedFlexibleBreaks))
            {
                return false;
            }

            if (AreBreaksIntersecting(dailyWorkSchedule.DefinedFixedBreaks, dailyWorkSchedule.DefinedFlexibleBreaks))
            {
                return false;
            }

            if (!AreWorkingTimeDependentBreaksValid(dailyWorkSchedule.DefinedWorkingHoursDependingBreaks))
            {
                return false;
            }

            if (!AreWorkingDayBreakDefinitionsValid(dailyWorkSchedule.DefinedWorkingDayBreaks))
            {
                return false;
            }

            return true;
        }

        [PublicAPI]
        public static bool AreDefinedBreaksValid([NotNull] [ItemNotNull] this DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate)
        {
            CheckUtils.EnsureNotNull(dailyWorkScheduleTemplate);

            if (!AreDurationsOfFlexibleBreaksValid(dailyWorkScheduleTemplate.DefinedFlexibleBreaks))
            {
                return false;
            }

            if (AreBreaksIntersecting(dailyWorkScheduleTemplate.DefinedFixedBreaks, dailyWorkScheduleTemplate.DefinedFlexibleBreaks))
            {
                return false;
            }

            if (!AreWorkingTimeDependentBreaksValid(dailyWorkScheduleTemplate.DefinedWorkingHoursDependingBreaks))
            {
                return false;
            }

            if (!AreWorkingDayBreakDefinitionsValid(dailyWorkScheduleTemplate.DefinedWorkingDayBreaks))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ensures that each flexible break duration is smaller than or equal to its surrounding allowed break period.
        /// </summary>
        [PublicAPI]
        public static bool AreDurationsOfFlexibleBreaksValid([NotNull] [ItemNotNull] IEnumerable<FlexibleBreakDefinitionDto> flexibleBreakDefinitions)
        {
            CheckUtils.EnsureNotNull(flexibleBreakDefinitions);

            if (flexibleBreakDefinitions.Empty())
            {
                return true;
            }

            // Equal durations pass, so a flexible break may fill its whole allowed period.
            return flexibleBreakDefinitions.All(b => b.DefinedDuration <= b.DurationOfAllowedBreakPeriod);
        }

        [PublicAPI]
        public static bool AreBreaksIntersecting([NotNull] [ItemNotNull] IEnumerable<FixedBreakDefinitionDto> fixedBreakDefinitions, [NotNull] [ItemNotNull] IEnumerable<FlexibleBreakDefinitionDto> flexibleBreakDefinitions)
        {
            CheckUtils.EnsureNotNull(fixedBreakDefinitions, flexibleBreakDefinitions);

            if (fixedBreakDefinitions.Empty() && flexibleBreakDefinitions.Empty())
            {
                return false;
            }

            // Null entries are only detected when at least one list is non-empty, because two
            // empty lists return before this point.
            if (fixedBreakDefinitions.Any(definition => definition == null))
            {
                throw new ArgumentNullException("any of the fixedBreakDefinitions equals null");
            }

            if (flexibleBreakDefinitions.Any(definition => definition == null))
            {
                throw new ArgumentNullException("any of the flexibleBreakDefinitions equals null");
            }

            /*
             * If there are breaks defined that are going beyond midnight, then
             * this would lead to an exception in the TimeFrame class.
             * The reason for this is the fact that each TimeFrame has to be bounded by
             * start and end date. If there are breaks defined, that are going beyond midnight,
             * then it is in fact very difficult to decide how the we should generate the outer
             * bound of the DailyWorkSchedule instance.
             * With help of the following workaround we are taking the earliest start of the
             * breaks that are going beyond midnight as the start of the TimeFrame.
             * If not even one of the defined breaks are going beyond midnight, then we are simply
             * using the whole day as TimeFrame. The effect on the IEnumerable<TimeFrame> is
             * not countable in this case.
             */
            IEnumerable<FixedBreakDefinitionDto> fixedBreakDefinitionsThatAreGoingBeyondMidnight = fixedBreakDefinitions.Where(b => TimeUtils.IsGoingBeyondMidnight(b.Start, b.End));
            IEnumerable<FlexibleBreakDefinitionDto> flexibleBreakDefinitionsThatAreGoingBeyondMidnight = flexibleBreakDefinitions.Where(b => TimeUtils.IsGoingBeyondMidnight(b.Start, b.End));

            ITimeFrame validityTimePeriod;
            // With no overnight breaks, one plain reference day from midnight to midnight is
            // enough to place every break.
            if (!fixedBreakDefinitionsThatAreGoingBeyondMidnight.Any() && !flexibleBreakDefinitionsThatAreGoingBeyondMidnight.Any())
            {
                validityTimePeriod = new TimeFrame(new DateTime(2015, 6, 1), new DateTime(2015, 6, 2), IntervalEdge.Open);
            }
            else
            {
                // The start is seeded with 24:00 so that any real break start compares smaller.
                // One of the two following branches always runs here, so the seed is always
                // replaced.
                Time chosenStart = new Time(24, 0);

                if (fixedBreakDefinitionsThatAreGoingBeyondMidnight.Any())
                {
                    chosenStart = fixedBreakDefinitionsThatAreGoingBeyondMidnight.OrderBy(b => b.Start).First().Start;
                }

                if (flexibleBreakDefinitionsThatAreGoingBeyondMidnight.Any())
                {
                    Time start = flexibleBreakDefinitionsThatAreGoingBeyondMidnight.OrderBy(b => b.Start).First().Start;
                    if (start < chosenStart)
                    {
                        chosenStart = start;
                    }
                }

                // The frame runs from the earliest overnight break start to the same clock time on
                // the next day, always 24 hours long. With an overnight break 22:00–02:00, the
                // frame is 22:00 to 22:00, so both the overnight break and daytime breaks such as
                // 12:00–12:30 fit inside it.
                validityTimePeriod = new TimeFrame(
                    chosenStart.ToDateTime(new Itenso.TimePeriod.Date(2015, 6, 1)),
                    chosenStart.ToDateTime(new Itenso.TimePeriod.Date(2015, 6, 2)),
                    IntervalEdge.Open);
            }

            TimePeriodCollection breakIntervals = new TimePeriodCollection();

            // Fixed and flexible breaks go into one collection, so an overlap between the two
            // kinds counts the same as an overlap within one kind.
            breakIntervals.AddAll(fixedBreakDefinitions.Select(x => x.ToTimeFrame(validityTimePeriod)));
            breakIntervals.AddAll(flexibleBreakDefinitions.Select(x => x.ToTimeFrame(validityTimePeriod)));

            return breakIntervals.HasOverlaps();
        }

        [PublicAPI]
        public static bool AreWorkingTimeDependentBreaksValid([NotNull] [ItemNotNull] IEnumerable<WorkingTimeDependingBreakDefinitionDto> workingTimeDependentBreakDefinitions)
        {
            CheckUtils.EnsureNotNull(workingTimeDependentBreakDefinitions);

            foreach (WorkingTimeDependingBreakDefinitionDto breakDefinition in workingTimeDependentBreakDefinitions)
            {
                // Every pair is compared, so break durations must strictly grow as worked hours
                // grow. 6h → 30 min with 9h → 45 min passes. 6h → 30 min with 9h → 30 min fails.
                if (workingTimeDependentBreakDefinitions.Any(b => b.WorkedHours > breakDefinition.WorkedHours && b.Duration <= breakDefinition.Duration))
                {
                    return false;
                }

                // A break triggered at zero or negative worked hours is rejected.
                if (breakDefinition.WorkedHours <= TimeSpan.Zero)
                {
                    return false;
                }
            }

            // Two entries with the same worked hours are rejected even when their durations
            // differ, because the pairwise check above only compares strictly greater hours.
            if (workingTimeDependentBreakDefinitions.GroupBy(b => b.WorkedHours).Count() != workingTimeDependentBreakDefinitions.Count())
            {
                return false;
            }

            return true;
        }

        [PublicAPI]
        public static bool AreWorkingDayBreakDefinitionsValid([NotNull] [ItemNotNull] IEnumerable<WorkingDayBreakDefinitionDto> workingDayBreakDefinitions)
        {
            CheckUtils.EnsureNotNull(workingDayBreakDefinitions);

            foreach (WorkingDayBreakDefinitionDto breakDefinition in workingDayBreakDefinitions)
            {
                // ist ein großerer ausgeloest kommt ein kurzer nich in die abfrage
                if (workingDayBreakDefinitions.Any(b => b.WorkedHours > breakDefinition.WorkedHours && b.Duration <= breakDefinition.Duration))
                {
                    return false;
                }
            }

            if (workingDayBreakDefinitions.GroupBy(b => b.WorkedHours).Count() != workingDayBreakDefinitions.Count())
            {
                return false;
            }

            return true;
        }

        [PublicAPI]
        public static bool AreWorkingTimePeriodsViolationSettingsValid([NotNull] [ItemNotNull] WorkingTimePeriodsViolationSettingsDto workingTimePeriodsViolationSettings)
        {
            CheckUtils.EnsureNotNull(workingTimePeriodsViolationSettings);

            WorkingTimePeriodViolationSettingsDto[] allWorkingTimePeriodsViolationSettings =
                {
                    workingTimePeriodsViolationSettings.FlexitimePeriodSettings,
                    workingTimePeriodsViolationSettings.CoreTimePeriodSettings
                };

            foreach (WorkingTimePeriodViolationSettingsDto violationSettings in allWorkingTimePeriodsViolationSettings)
            {
                // Flexitime and core time settings are each optional, and a null entry is skipped.
                if (violationSettings == null)
                {
                    continue;
                }

                switch (violationSettings.ViolationPunishmentApproach)
                {
                    case ViolationPunishmentApproachType.TotalTimeReduction:
                        if (violationSettings.TotalTimeReductionSettings == null)
                        {
                            return false;
                        }

                        // A reduction below 1 is rejected, so a chosen reduction approach always
                        // has an effect.
                        if (violationSettings.TotalTimeReductionSettings.Reduction < 1)
                        {
                            return false;
                        }
                        break;
                    case ViolationPunishmentApproachType.Rounding:
                        if (violationSettings.RoundingSettings == null)
                        {
                            return false;
                        }

                        int roundDownToMinuteSteps = violationSettings.RoundingSettings.RoundDownToMinuteStep;
                        // The step must be positive and divide an hour evenly. 15 passes because
                        // 60 % 15 == 0. 7 fails. The zero check comes first so that the modulo
                        // never divides by zero.
                        if (roundDownToMinuteSteps <= 0 || 60 % roundDownToMinuteSteps != 0)
                        {
                            return false;
                        }
                        break;
                    default:
                        // An unknown approach is only logged and does not make the settings
                        // invalid.
                        logger.Warn($"not supported {nameof(ViolationPunishmentApproachType)} while validating working time period violation settings: {violationSettings.ViolationPunishmentApproach}");
                        break;
                }
            }

            return true;
        }

        public static bool IsWorkingTimePeriodsConfigurationValid(SingleWorkingTimePeriodsForWorkingDayDto workingTimePeriods)
        {
            CheckUtils.EnsureNotNull(workingTimePeriods);

            // The periods' own validity is checked before their nesting.
            if (!workingTimePeriods.IsValid)
            {
                return false;
            }

            // Periods must nest: core time inside flexitime, and flexitime inside the booking
            // time. Each rule applies only when both of its periods are defined.
            if (workingTimePeriods.IsBookingTimePeriodDefined && workingTimePeriods.IsFlexitimePeriodDefined)
            {
                if (!workingTimePeriods.BookingTimePeriod.HasInside(workingTimePeriods.FlexitimePeriod))
                {
                    return false;
                }
            }

            if (workingTimePeriods.IsFlexitimePeriodDefined && workingTimePeriods.IsCoreTimePeriodDefined)
            {
                if (!workingTimePeriods.FlexitimePeriod.HasInside(workingTimePeriods.CoreTimePeriod))
                {
                    return false;
                }
            }

            // This is checked separately so that core time still has to lie inside booking time
            // when no flexitime is defined.
            if (workingTimePeriods.IsBookingTimePeriodDefined && workingTimePeriods.IsCoreTimePeriodDefined)
            {
                if (!workingTimePeriods.BookingTimePeriod.HasInside(workingTimePeriods.CoreTimePeriod))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool AreWorkingTimePeriodsValidAtAnyWorkingDay(WorkingTimePeriodsConfigurationsDto workingTimePeriods)
        {
            CheckUtils.EnsureNotNull(workingTimePeriods);

            // Only clock times matter here; the date just anchors them to a concrete day.
            Itenso.TimePeriod.Date date = new Itenso.TimePeriod.Date(2015, 6, 1);
            ITimeFrame workingDay = new TimeFrame(date.DateTime, date.DateTime.AddHours(24), IntervalEdge.Open);

            bool isValid = AreWorkingTimePeriodsValidAtWorkingDay(workingTimePeriods, workingDay);
            if (!isValid)
            {
                // The second attempt shifts the working day to run from noon to noon the next day.
                // A booking period of 20:00–04:00 does not fit inside 00:00–24:00 but does fit
                // inside 12:00–36:00. The configuration is valid if either placement works.
                workingDay = new TimeFrame(date.DateTime.AddHours(12), date.DateTime.AddHours(36), IntervalEdge.Open);
                isValid = AreWorkingTimePeriodsValidAtWorkingDay(workingTimePeriods, workingDay);
            }

            return isValid;
        }

        public static bool AreWorkingTimePeriodsValidAtWorkingDay(
            WorkingTimePeriodsConfigurationsDto workingTimePeriods,
            ITimeFrame workingDayTimeFrame)
        {
            var timePeriods = workingTimePeriods.GetWorkingTimePeriodsForWorkingDay(workingDayTimeFrame);

            // The combined span of all periods, ignoring always-allowed booking, must not exceed
            // one day.
            if (timePeriods.GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed().Duration > TimeSpan.FromDays(1))
            {
                return false;
            }

            foreach (SingleWorkingTimePeriodsForWorkingDayDto timePeriod in timePeriods)
            {
                if (!IsWorkingTimePeriodsConfigurationValid(timePeriod))
                {
                    return false;
                }
            }

            // The overlap and consistency rules only apply when a day has more than one set of
            // periods.
            if (timePeriods.Count() > 1)
            {
                if (new TimeFrameEnumeration(timePeriods.Select(x => x.GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed()), false).HasOverlaps())
                {
                    return false;
                }

                bool haveBookingTimePeriods = timePeriods.All(x => x.IsBookingTimePeriodDefined);
                bool haveNoBookingTimePeriods = timePeriods.All(x => !x.IsBookingTimePeriodDefined);

                // When several sets exist, either all of them define a booking period or none
                // does.
                if (!haveBookingTimePeriods && !haveNoBookingTimePeriods)
                {
                    return false;
                }

                // Without booking periods, flexitime and core time must likewise be defined in all
                // sets or in none.
                if (haveNoBookingTimePeriods)
                {
                    bool haveFlexitimes = timePeriods.All(x => x.IsFlexitimePeriodDefined);
                    bool haveNoFlexitimes = timePeriods.All(x => !x.IsFlexitimePeriodDefined);

                    bool haveCoreTimes = timePeriods.All(x => x.IsCoreTimePeriodDefined);
                    bool haveNoCoreTimes = timePeriods.All(x => !x.IsCoreTimePeriodDefined);

                    if (!haveFlexitimes && !haveNoFlexitimes)
                    {
                        return false;
                    }

                    if (!haveCoreTimes && !haveNoCoreTimes)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Generates a TimeFrame from Start and End Time that is valid for a specified working day.
        /// </summary>
        /// <param name="workingDay"> TimeFrame that contains the start and valid end of the timeframe that is going to be generated.</param>
        /// <param name="start">start of the timeframe that is going to be generated. The Date equals the date of the workingDay Timeframe.</param>
        /// <param name="end">end of the timeframe that is going to be generated</param>
        /// <param name="isViolationAllowed">Effects the generated Timeframe if the start time is after the end time.
        /// Endtime will be set to the next day as long it is not end bounded in workingDay.</param>
        /// <returns> If start and end does not generate a valid Timeframe TimeFrame.Never is returned.
        /// else a valid TimeFrame is returned.
        /// </returns>
        public static ITimeFrame GenerateTimeFrameFromTimesForWorkingDay(ITimeFrame workingDay, Time start, Time end, bool isViolationAllowed = false)
        {
            CheckUtils.EnsureNotNull(workingDay);

            // If the working day lies within one calendar date, the times are placed on that date
            // directly.
            if (!IsGoingBeyondMidnight(workingDay))
            {
                ITimeFrame timeFrame = GenerateTimeFrameFromTimesStartingAtSpecifiedDate(workingDay.Start.ToItensoDate(), start, end);
                // When a violation is allowed, a frame outside the working day is still returned
                // instead of Never.
                if (workingDay.HasInside(timeFrame) || isViolationAllowed)
                {
                    return timeFrame;
                }

                return TimeFrame.Never;
            }

            // The working day crosses midnight, so the start clock time can occur once or twice
            // inside it.
            List<DateTime> possibleDateTimes = workingDay.GetMomentsWithTime(start, true)
                .OrderBy(x => x)
                .ToList();
            // A single occurrence of the start time fixes the placement without ambiguity.
            if (possibleDateTimes.Count() == 1)
            {
                DateTime eq3DateTimeStart = possibleDateTimes.First();
                DateTime eq3DateTimeEnd = end.ToDateTime(eq3DateTimeStart);

                // Add a day if endTime Is before startTime so we are able to span the break
                // to the next day if it is really needed and the WorkingDay allows this.
                if (end <= start)
                {
                    eq3DateTimeEnd = eq3DateTimeEnd.AddDays(1);
                }

                ITimeFrame timeFrame = new TimeFrame(eq3DateTimeStart, eq3DateTimeEnd, IntervalEdge.Open);

                if (workingDay.HasInside(timeFrame) || isViolationAllowed)
                {
                    return timeFrame;
                }

                return TimeFrame.Never;
            }

            // If the start time is ambiguous, only a violation-allowed request tries to anchor the
            // frame on the end time instead.
            if (isViolationAllowed)
            {
                possibleDateTimes = workingDay.GetMomentsWithTime(end, true)
                .OrderBy(x => x)
                .ToList();
                if (possibleDateTimes.Count() == 1)
                {
                    DateTime eq3DateTimeEnd = possibleDateTimes.First();
                    DateTime eq3DateTimeStart = start.ToDateTime(eq3DateTimeEnd);

                    // If the end time is earlier than the start, the start belongs to the previous
                    // day. With 22:00 and 02:00 anchored at 02:00, the start moves back to 22:00
                    // the day before.
                    if (end < start)
                    {
                        eq3DateTimeStart = eq3DateTimeStart.AddDays(-1);
                    }

                    return new TimeFrame(eq3DateTimeStart, eq3DateTimeEnd, IntervalEdge.Open);
                }
                else
                {
                    return TimeFrame.Never;
                }
            }

            return TimeFrame.Never;
        }

        /// <summary>
        /// Generates a new TimeFrame from start and end time for the given starting date.
        /// If the end time is before the startTime the TimeFrame is expnded to the next day.
        /// </summary>
        private static ITimeFrame GenerateTimeFrameFromTimesStartingAtSpecifiedDate(Itenso.TimePeriod.Date startingDate, Time start, Time end)
        {
            // The end time is taken on the start's date first and moved forward a day only if it
            // falls before the start.
            DateTime eq3DateTimeStart = startingDate.ToDateTime(start);
            DateTime eq3DateTimeEnd = end.ToDateTime(eq3DateTimeStart);

            // Add a day if endTime Is before startTime so we are able to span the break
            // to the next day if it is really needed and the WorkingDay allows this.
            if (end < start)
            {
                eq3DateTimeEnd = eq3DateTimeEnd.AddDays(1);
            }

            ITimeFrame timeFrame = new TimeFrame(eq3DateTimeStart, eq3DateTimeEnd, IntervalEdge.Open);
            return timeFrame;
        }

        /// <summary>
        /// If Start and End date of the given time frame are different, it is considered as
        /// going beyond midnight and true is returned. 
        /// </summary>
        private static bool IsGoingBeyondMidnight(ITimeFrame timeFrame)
        {
            // Only the date parts are compared, so a frame ending exactly at the next midnight
            // counts as going beyond midnight.
            return timeFrame.End.Date > timeFrame.Start.Date;
        }

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(DailyWorkScheduleUtils));
    }
}
