/*
 * Computes, for one working day, how booked working time breaks the allowed booking, flexitime and
 * core time periods, and turns those violations into punishments, either as time reductions or as
 * roundings of the working-time edges. The violation methods build a frame enumeration from the
 * day's periods and take either the booked time outside them or the uncovered parts of core time.
 * For booking and flexitime, they also give back violation parts that fall in booked mandatory
 * overtime. The reduction and rounding methods take a violation result as input, and
 * ConsiderBreaksInCreditedWorkingTimes removes the RoundedWorkingTimes of given roundings from
 * credited time. No state is kept between calls; the rounding loops carry a local
 * remaining-working-times value so later roundings only see time not already rounded away.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCore.Util;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using System;
using System.Collections.Generic;
using System.Linq;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{

    /// <summary>
    /// 
    /// The core regulation
    /// ~~~~~~~~~~~~~~~~~~~
    /// 
    /// example:
    /// 
    /// definedMandatoryEquipmentTimes
    ///                    |-------|
    ///               15:00         15:45
    /// bookedEquipmentTimes
    ///          | --------------------- |
    ///     14:45                       16:30
    /// equipmentTimeViolations
    ///          |-|               |-----|
    ///     14:45  15:00         15:45   16:30
    /// repealedEquipmentTimeViolations
    ///                |------------------|
    ///           15:00                  15:45
    /// 
    /// 
    /// equipmentTimeViolations = equipmentTimeViolations - repealedEquipmentTimeViolations;
    /// 
    /// 
    /// 
    /// The not-core regulation
    /// ~~~~~~~~~~~~~~~~~~~~~~~
    /// 
    /// example:
    /// 
    /// definedMandatoryEquipmentTimes
    ///                    |-------|
    ///               15:00         15:45
    /// bookedEquipmentTimes
    ///          | --------------------- |
    ///     14:45                       16:30
    /// equipmentTimeViolations
    ///          |-|               |-----|
    ///     14:45  15:00         15:45   16:30
    /// repealedEquipmentTimeViolations
    ///                     
    /// 
    /// 
    /// equipmentTimeViolations = equipmentTimeViolations; // nothing to do
    /// 
    /// </summary>
    public class WorkingTimePeriodCalculationCore : IWorkingTimePeriodCalculationCore
    {
        #region ********************************************** Interface Members **********************************************
        /// <summary>
        /// Allowed frames are the day's booking time periods, and all mandatory overtime
        /// definitions are passed on unfiltered, unlike CalculateFlexitimeViolations, which keeps
        /// only those that also suspend flexitime.
        /// </summary>
        public WorkingTimePeriodViolationDto CalculateBookingTimeViolations(
            WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay, ITimeFrameEnumeration bookedWorkingTime,
            IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions)
        {
            // Missing input, no booking time period on any entry, or an empty booking yields an
            // empty result rather than an exception; a null definitions list also counts as
            // missing, whereas an empty one is accepted and simply means nothing can be repealed.
            if (workingTimePeriodsOfWorkingDay == null || !workingTimePeriodsOfWorkingDay.Any() || workingTimePeriodsOfWorkingDay.All(w => w.BookingTimePeriod == null) || bookedWorkingTime == null || !bookedWorkingTime.Any() || calculatedMandatoryOvertimeDefinitions == null)
            {
                return new WorkingTimePeriodViolationDto();
            }

            // Entries with a null booking time period are skipped, so a day where only some
            // entries define one is checked against those alone.
            ITimeFrameEnumeration workingTimeFrames = new TimeFrameEnumeration(
                from w in workingTimePeriodsOfWorkingDay
                where w.BookingTimePeriod != null
                select w.BookingTimePeriod, true);

            return this.CalculateWorkingTimeViolationsForBookingOrFlexitime(workingTimeFrames, bookedWorkingTime, calculatedMandatoryOvertimeDefinitions);
        }

        /// <summary>
        /// Core time is a span that must be covered, so the violation is the part of each core
        /// period not covered by the booked span; mandatory overtime plays no role here.
        /// </summary>
        public WorkingTimePeriodViolationDto CalculateCoreTimeViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay, ITimeFrameEnumeration bookedWorkingTime)
        {
            if (bookedWorkingTime == null || !bookedWorkingTime.Any() || workingTimePeriodsOfWorkingDay == null || !workingTimePeriodsOfWorkingDay.Any() || workingTimePeriodsOfWorkingDay.All(w => w.CoreTimePeriod == null))
            {
                return new WorkingTimePeriodViolationDto();
            }

            var workingTimeFrames = new TimeFrameEnumeration(
                from w in workingTimePeriodsOfWorkingDay
                where w.IsCoreTimePeriodDefined
                select w.CoreTimePeriod, false);

            // Overlapping core periods are rejected with WorkingTimePeriodsAreInvalidException
            // before any result is built, so callers must handle that exception and not only an
            // empty result.
            if (workingTimeFrames.HasOverlaps())
            {
                throw new WorkingTimePeriodsAreInvalidException();
            }

            // Sorting is needed because First() and Last() below are read as the earliest and
            // latest bookings.
            bookedWorkingTime.SortByStart();

            //no core time defined
            if (workingTimeFrames.Any(p => p.IsSamePeriod(TimeFrame.Anytime)))
            {
                if (bookedWorkingTime.Any())
                {
                    // With an unbounded core period, everything before the first booking's start
                    // and after the last booking's end counts as violated; TotalViolation is
                    // TimeSpan.MaxValue because these frames reach DateTime.MinValue and
                    // DateTime.MaxValue and have no finite sum.
                    return new WorkingTimePeriodViolationDto
                    {
                        ViolationPeriods = new List<ITimeFrame>
                        {
                            new TimeFrame(DateTime.MinValue, bookedWorkingTime.First().StartInterval, IntervalEdge.Open),
                            new TimeFrame(bookedWorkingTime.Last().EndInterval, DateTime.MaxValue, IntervalEdge.Open)
                        },
                        TotalViolation = TimeSpan.MaxValue
                    };
                }

                // Without bookings the whole timeline is the violation, again with
                // TimeSpan.MaxValue as total.
                return new WorkingTimePeriodViolationDto
                {
                    ViolationPeriods = new List<ITimeFrame>
                    {
                        TimeFrame.Anytime
                    },
                    TotalViolation = TimeSpan.MaxValue
                };
            }

            // Collects the uncovered edges of every core period; one core period can contribute
            // nothing, a start gap, an end gap, both, or itself as a whole.
            var totalViolations = new List<ITimeFrame>();
            foreach (ITimeFrame currentCoreTimePeriod in workingTimeFrames)
            {
                // startsBeforeBookedWorkingTime is true when the core period starts at or after
                // the booked Start, and endsAfterBookedWorkingTime when it ends at or before the
                // booked End; only the booked enumeration's overall Start and End are compared, so
                // gaps between individual bookings inside that span are not examined.
                bool startsBeforeBookedWorkingTime = currentCoreTimePeriod.Start >= bookedWorkingTime.Start;
                bool endsAfterBookedWorkingTime = currentCoreTimePeriod.End <= bookedWorkingTime.End;
                bool coreTimeOverlapsWorkingTime = bookedWorkingTime.HasOverlapPeriods(currentCoreTimePeriod);

                // The core period lies within the booked span and is touched by it, so it adds no
                // violation.
                if (endsAfterBookedWorkingTime && startsBeforeBookedWorkingTime && coreTimeOverlapsWorkingTime)
                {
                    continue;
                }

                // No booked time touches this core period at all, so the whole core period is a
                // violation; for example, core 14:00–16:00 with bookings only in the morning adds
                // the full two hours.
                if (!coreTimeOverlapsWorkingTime)
                {
                    totalViolations.Add(currentCoreTimePeriod);
                    continue;
                }

                // Re-sorted before First() and Last() are read for this core period.
                bookedWorkingTime.SortByStart();

                // Booking began after the core start, so the gap from core start to first booking
                // start is added; core 09:00–12:00 with booked 09:30–17:00 gives 09:00–09:30, and
                // the end check adds nothing because 12:00 is at or before 17:00.
                if (!startsBeforeBookedWorkingTime)
                {
                    totalViolations.Add(new TimeFrame(currentCoreTimePeriod.StartInterval, bookedWorkingTime.First().StartInterval, IntervalEdge.Open));
                }

                // Booking ended before the core end, so the gap from the last booking's end to the
                // core end is added; core 09:00–12:00 with booked 08:00–11:15 gives 11:15–12:00.
                if (!endsAfterBookedWorkingTime)
                {
                    totalViolations.Add(new TimeFrame(bookedWorkingTime.Last().EndInterval, currentCoreTimePeriod.EndInterval, IntervalEdge.Open));
                }
            }

            // TotalViolation is the tick sum of all collected frames; for example, 30 and 45
            // minutes give 1:15.
            return new WorkingTimePeriodViolationDto
            {
                ViolationPeriods = totalViolations,
                TotalViolation = new TimeSpan(totalViolations.Sum(v => v.Duration.Ticks))
            };
        }

        /// <summary>
        /// Allowed frames are the defined flexitime periods, and only mandatory overtime that also
        /// suspends the flexitime period may repeal flexitime violations.
        /// </summary>
        public WorkingTimePeriodViolationDto CalculateFlexitimeViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay, ITimeFrameEnumeration bookedWorkingTime, IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions)
        {
            if (bookedWorkingTime == null || !bookedWorkingTime.Any() || workingTimePeriodsOfWorkingDay == null || !workingTimePeriodsOfWorkingDay.Any() || workingTimePeriodsOfWorkingDay.All(w => w.FlexitimePeriod == null))
            {
                return new WorkingTimePeriodViolationDto();
            }

            ITimeFrameEnumeration workingTimeFrames = new TimeFrameEnumeration(
                from w in workingTimePeriodsOfWorkingDay
                where w.IsFlexitimePeriodDefined
                select w.FlexitimePeriod, false);

            IList<CalculatedMandatoryOvertimeDefinitionDto> relevantMandatoryOvertimeDefinitions = new List<CalculatedMandatoryOvertimeDefinitionDto>();
            // Each definition is sorted by impact type; any impact other than the two handled ones
            // throws NotSupportedException, even though the booking check would pass it through.
            foreach (var cmod in calculatedMandatoryOvertimeDefinitions)
            {
                switch (cmod.Impact)
                {
                    case MandatoryOvertimeImpactType.SuspendBookingTimePeriod:
                        // This continue moves to the next definition, so overtime that suspends
                        // only the booking period does not excuse flexitime violations.
                        continue;
                    case MandatoryOvertimeImpactType.SuspendBookingTimeAndFlexitimePeriod:
                        relevantMandatoryOvertimeDefinitions.Add(cmod);// evaluate definition
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }

            // Only the flexitime frames and the filtered definitions reach the shared calculation;
            // booking time periods are not involved.
            return this.CalculateWorkingTimeViolationsForBookingOrFlexitime(workingTimeFrames, bookedWorkingTime, relevantMandatoryOvertimeDefinitions);
        }

        /// <summary>
        /// Shared by the booking and flexitime checks: violations are booked time outside the
        /// allowed frames, and then the part of them that was booked inside mandatory overtime and
        /// lies outside the allowed frames is moved into the repealed list.
        /// </summary>
        private WorkingTimePeriodViolationDto CalculateWorkingTimeViolationsForBookingOrFlexitime(
            ITimeFrameEnumeration workingTimeFrames, ITimeFrameEnumeration bookedWorkingTime,
            IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions)
        {
            // Also catches an allowed-frame enumeration that came out empty after the callers'
            // filtering, returning an empty result.
            if (bookedWorkingTime == null || !bookedWorkingTime.Any() || workingTimeFrames == null || !workingTimeFrames.Any() || calculatedMandatoryOvertimeDefinitions == null)
            {
                return new WorkingTimePeriodViolationDto();
            }

            // Overlapping allowed frames throw WorkingTimePeriodsAreInvalidException before any
            // subtraction is done.
            if (workingTimeFrames.HasOverlaps())
            {
                throw new WorkingTimePeriodsAreInvalidException();
            }

            // evaluate violations of working and equipment time periods
            var timeFrameSubstractor = new TimeFrameSubtractor();

            // Violations are the booked parts lying outside every allowed frame; allowed
            // 07:00–18:00 with booked 06:00–19:00 gives 06:00–07:00 and 18:00–19:00.
            IEnumerable<ITimeFrame> violations =
                timeFrameSubstractor.SubtractTimeFrames(bookedWorkingTime, workingTimeFrames);

            // Nothing was booked outside the allowed frames, so mandatory overtime cannot matter
            // and an empty result is returned without a repealed list.
            if (violations.Empty())
            {
                return new WorkingTimePeriodViolationDto();
            }

            ITimeFrameEnumeration definedMandatoryOvertime;
            ITimeFrameEnumeration repealedViolationsDueToMandatoryOvertime;
            // Continuing the example with overtime valid 18:00–20:00: intersected with booked time
            // it becomes 18:00–19:00; violations minus that leave 06:00–07:00; overtime minus that
            // remainder is 18:00–19:00, which lies outside the allowed frame and so stays
            // repealed; the violations end as 06:00–07:00, one hour in total.
            if (calculatedMandatoryOvertimeDefinitions.Any())
            {
                // calculate definition periods
                definedMandatoryOvertime = calculatedMandatoryOvertimeDefinitions
                    .Select(x => x.ValidityPeriod)
                    .ToTimeFrameEnumeration();

                // evaluate mandatory equipment times (intersections of definition periods with booked)
                definedMandatoryOvertime = definedMandatoryOvertime.GetIntersections(bookedWorkingTime);

                // evaluate remaining booked mandatory equipment times (for later difference to later evaluated reverted parts)
                ITimeFrameEnumeration remainingBookedMandatoryOvertime = timeFrameSubstractor.SubtractTimeFrames(violations, definedMandatoryOvertime);

                // evaluate not violating mandatory equipment times
                repealedViolationsDueToMandatoryOvertime = timeFrameSubstractor.SubtractTimeFrames(definedMandatoryOvertime, remainingBookedMandatoryOvertime);

                // evaluate not violating mandatory equipment times (remove not working times)
                repealedViolationsDueToMandatoryOvertime = timeFrameSubstractor.SubtractTimeFrames(repealedViolationsDueToMandatoryOvertime, workingTimeFrames);

                // revert parts of violations (violations caused by bookings within mandatory equipment times)
                violations = timeFrameSubstractor.SubtractTimeFrames(violations, repealedViolationsDueToMandatoryOvertime);
            }
            else
            {
                // An empty enumeration rather than null, so the result's repealed list is set on
                // this path as well.
                repealedViolationsDueToMandatoryOvertime = new TimeFrameEnumeration();
            }

            // replace with "Anytime" if a booking covers any time
            var totalViolation = bookedWorkingTime.Any(b => b.IsSamePeriod(TimeFrame.Anytime)) ? TimeSpan.MaxValue : TimeSpanUtils.Sum(violations, b => b.Duration);

            // Violations and repealed parts are returned separately so both can be reported; only
            // the violations count in TotalViolation.
            return new WorkingTimePeriodViolationDto
            {
                TotalViolation = totalViolation,
                ViolationPeriods = violations,
                RepealedWorkingTimePeriodViolationsDueToMandatoryOvertime = repealedViolationsDueToMandatoryOvertime
            };
        }

        /// <summary>
        /// Turns booking time violations into one plain reduction per gap outside the booking time
        /// periods, with no minimum, reduction setting or totalTime cap applied.
        /// </summary>
        public IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> CalculateWorkingTimesReductionDueToBookingTimePeriodViolations(
            WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            WorkingTimePeriodViolationDto bookingTimePeriodViolations)
        {
            CheckUtils.EnsureNotNull(workingTimePeriodsOfWorkingDay, bookingTimePeriodViolations);

            var definedFlexitimePeriods =
                from x in workingTimePeriodsOfWorkingDay.Where(x => x.IsBookingTimePeriodDefined)
                select x.BookingTimePeriod;

            ITimeFrameEnumeration definedFlexitimePeriodsEnumeration =
                definedFlexitimePeriods.ToTimeFrameEnumeration();

            // No defined booking periods or no existing violations gives an empty sequence.
            if (definedFlexitimePeriodsEnumeration.Empty() || !bookingTimePeriodViolations.AreViolationsExisting)
            {
                return Enumerable.Empty<WorkingTimesReductionDueToPeriodViolationDto>();
            }

            IList<WorkingTimesReductionDueToPeriodViolationDto> workingTimesReductionsDueToPeriodViolations = new List<WorkingTimesReductionDueToPeriodViolationDto>();

            var timeFrameSubtractor = new TimeFrameSubtractor();

            // Subtracting the booking periods from Anytime yields the gaps before, between and
            // after them, and each gap is assessed on its own.
            ITimeFrameEnumeration possibleBookingTimeViolationTimeFrames = timeFrameSubtractor.SubtractTimeFrames(TimeFrame.Anytime.ToEnumerable(), definedFlexitimePeriodsEnumeration, true);

            foreach (var possibleBookingTimeViolationTimeFrame in possibleBookingTimeViolationTimeFrames)
            {
                // Only violation periods lying entirely inside the gap count; booking periods
                // 06:00–20:00 with violations 05:30–06:00 and 20:00–20:45 give two gaps with 30
                // and 45 minutes, and so two reductions.
                TimeSpan summedViolation = bookingTimePeriodViolations.ViolationPeriods.Where(violationPeriod => possibleBookingTimeViolationTimeFrame.HasInside(violationPeriod)).ToTimeFrameEnumeration().TotalDuration;

                // Gaps without violations produce no entry.
                if (summedViolation == TimeSpan.Zero)
                {
                    continue;
                }

                workingTimesReductionsDueToPeriodViolations.Add(new WorkingTimesReductionDueToPeriodViolationDto
                {
                    ReductionDuration = summedViolation
                });
            }

            return workingTimesReductionsDueToPeriodViolations;
        }

        /// <summary>
        /// Uses the same gap-by-gap scheme as for booking periods, but each gap's sum goes through
        /// CalculateWorkingTimesCorrection and no single reduction exceeds totalTime.
        /// </summary>
        public IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> CalculateWorkingTimesReductionDueToFlexitimePeriodViolations(
            WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            WorkingTimePeriodViolationDto flexitimePeriodViolations, TimeSpan totalTime, FlexitimePeriodViolationSettingsDto violationSettings = null)
        {
            CheckUtils.EnsureNotNull(workingTimePeriodsOfWorkingDay, flexitimePeriodViolations);

            ITimeFrameEnumeration definedFlexitimePeriods =
                (from x in workingTimePeriodsOfWorkingDay.Where(x => x.IsFlexitimePeriodDefined)
                select x.FlexitimePeriod).ToTimeFrameEnumeration();

            bool isFelxitimeSpecified = violationSettings != null;

            // Without violation settings no reduction is computed at all, even if violations
            // exist.
            if (definedFlexitimePeriods.Empty() || !flexitimePeriodViolations.AreViolationsExisting || !isFelxitimeSpecified)
            {
                return Enumerable.Empty<WorkingTimesReductionDueToPeriodViolationDto>();
            }

            IList<WorkingTimesReductionDueToPeriodViolationDto> workingTimesReductionsDueToPeriodViolations = new List<WorkingTimesReductionDueToPeriodViolationDto>();

            var timeFrameSubtractor = new TimeFrameSubtractor();

            ITimeFrameEnumeration possibleFlexitimeViolationTimeFrames = timeFrameSubtractor.SubtractTimeFrames(TimeFrame.Anytime.ToEnumerable(), definedFlexitimePeriods, true);

            foreach (ITimeFrame possibleFlexitimeViolationTimeFrame in possibleFlexitimeViolationTimeFrames)
            {
                TimeSpan summedViolation = flexitimePeriodViolations.ViolationPeriods.Where(violationPeriod => possibleFlexitimeViolationTimeFrame.HasInside(violationPeriod)).ToTimeFrameEnumeration().TotalDuration;

                // Null means the gap's violation is zero or below the configured minimum, so that
                // gap is not punished.
                TimeSpan? workingTimesCorrection = this.CalculateWorkingTimesCorrection(summedViolation, violationSettings);
                if (workingTimesCorrection == null)
                {
                    continue;
                }
                // The cap keeps one reduction from exceeding the day's total; a static 1:00
                // reduction with a 0:40 total becomes 0:40. The cap applies per entry, not to the
                // sum of all entries.
                workingTimesCorrection = TimeSpanUtils.Min(workingTimesCorrection.Value, totalTime);
                workingTimesReductionsDueToPeriodViolations.Add(new WorkingTimesReductionDueToPeriodViolationDto
                {
                    ReductionDuration = workingTimesCorrection.Value
                });
            }

            return workingTimesReductionsDueToPeriodViolations;
        }

        /// <summary>
        /// Core time reductions are computed per defined core period, split into a late-start part
        /// and an early-end part according to ViolationTypeToPunish, and summed into one entry per
        /// core period.
        /// </summary>
        public IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> CalculateWorkingTimesReductionDueToCoreTimePeriodViolations(
            WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            WorkingTimePeriodViolationDto coreTimePeriodViolations,
            TimeSpan totalTime, CoreTimePeriodViolationSettingsDto violationSettings = null)
        {
            CheckUtils.EnsureNotNull(workingTimePeriodsOfWorkingDay, coreTimePeriodViolations);

            ITimeFrameEnumeration definedCoreTimePeriods =
                (from x in workingTimePeriodsOfWorkingDay.Where(x => x.IsCoreTimePeriodDefined)
                select x.CoreTimePeriod).ToTimeFrameEnumeration();

            bool isFelxitimeSpecified = violationSettings != null;

            if (definedCoreTimePeriods.Empty() || !coreTimePeriodViolations.AreViolationsExisting || !isFelxitimeSpecified)
            {
                return Enumerable.Empty<WorkingTimesReductionDueToPeriodViolationDto>();
            }

            IList<WorkingTimesReductionDueToPeriodViolationDto> workingTimesReductionsDueToPeriodViolations = new List<WorkingTimesReductionDueToPeriodViolationDto>();

            foreach (var definedCoreTimePeriod in definedCoreTimePeriods)
            {

                // A side that the punish setting does not select keeps TimeSpan.Zero.
                TimeSpan? violationAtStart = TimeSpan.Zero;
                TimeSpan? violationAtEnd = TimeSpan.Zero;
                if (violationSettings.ViolationTypeToPunish == CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtStart ||
                    violationSettings.ViolationTypeToPunish == CoreTimePeriodViolationTypeToPunishType.PunishAtStartAndEnd)
                {
                    // Start violations are the violation frames beginning exactly at the core
                    // start, which is how CalculateCoreTimeViolations shapes a late arrival.
                    ITimeFrameEnumeration violationAtStartFrames =
                        coreTimePeriodViolations.ViolationPeriods.Where(
                            violationPeriod =>
                                definedCoreTimePeriod.StartInterval == violationPeriod.StartInterval).ToTimeFrameEnumeration();
                    // The start side's total goes through the configured minimum and reduction
                    // rule; null means the start is not punished.
                    violationAtStart = this.CalculateWorkingTimesCorrection(violationAtStartFrames.TotalDuration, violationSettings);
                    violationAtStart = violationAtStart == null ? (TimeSpan?)null : violationAtStart + TimeSpan.Zero;
                }
                if (violationSettings.ViolationTypeToPunish == CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtEnd ||
                    violationSettings.ViolationTypeToPunish == CoreTimePeriodViolationTypeToPunishType.PunishAtStartAndEnd)
                {
                    // End violations are the frames ending exactly at the core end, matching the
                    // early-leave frames built by CalculateCoreTimeViolations.
                    ITimeFrameEnumeration violationAtEndFrames = coreTimePeriodViolations.ViolationPeriods.Where(
                            violationPeriod =>
                                definedCoreTimePeriod.EndInterval == violationPeriod.EndInterval)
                            .ToTimeFrameEnumeration();
                    violationAtEnd = this.CalculateWorkingTimesCorrection(violationAtEndFrames.TotalDuration, violationSettings);
                    violationAtEnd = violationAtEnd == null ? (TimeSpan?)null : violationAtEnd + TimeSpan.Zero;
                }

                if (violationAtStart != null || violationAtEnd != null)
                {
                    // Null sides count as zero, and the sum is capped by totalTime; a start of
                    // 0:15 plus an end of 0:30 against a total of 0:20 yields 0:20.
                    TimeSpan workingTimesCorrection = violationAtStart.GetValueOrDefault() + violationAtEnd.GetValueOrDefault();
                    workingTimesCorrection = TimeSpanUtils.Min(workingTimesCorrection, totalTime);
                    workingTimesReductionsDueToPeriodViolations.Add(new WorkingTimesReductionDueToPeriodViolationDto
                    {
                        ReductionDuration = workingTimesCorrection
                    });
                }
            }

            return workingTimesReductionsDueToPeriodViolations;
        }

        /// <summary>
        /// Maps a summed violation to the reduction to apply, or to null when it is not punished.
        /// </summary>
        private TimeSpan? CalculateWorkingTimesCorrection(TimeSpan summedViolation, WorkingTimePeriodViolationSettingsDto violationSettings)
        {
            CheckUtils.EnsureNotNull(violationSettings);

            // Zero or negative sums are ignored, and so are sums below MinimalViolation when one
            // is set; with a 10-minute minimum, a 9-minute violation returns null.
            if (summedViolation <= TimeSpan.Zero || (violationSettings.MinimalViolation != null && summedViolation < violationSettings.MinimalViolationAsTimeSpan))
            {
                return null;
            }

            // The reduction type chooses between a capped reduction and a fixed one.
            switch (violationSettings.TotalTimeReductionSettings.Type)
            {
                case TotalTimeReductionType.MaximalReduction:
                    // MaximalReduction reduces by the violation, but at most by the configured
                    // amount: with 0:30 configured, 0:40 gives 0:30 and 0:20 gives 0:20.
                    return TimeSpanUtils.Min(summedViolation, violationSettings.TotalTimeReductionSettings.ReductionAsTimeSpan);
                case TotalTimeReductionType.StaticReduction:
                    // StaticReduction applies the configured amount whatever the violation size,
                    // so with 0:30 configured, both 0:20 and 2:00 give 0:30.
                    return violationSettings.TotalTimeReductionSettings.ReductionAsTimeSpan;
                default:
                    // Any other reduction type throws NotSupportedException.
                    throw new NotSupportedException($"not implemented for {violationSettings.TotalTimeReductionSettings.Type}");
            }
        }

        /// <summary>
        /// Punishes flexitime violations by rounding the credited working times inward at the day's
        /// start and end, instead of subtracting a duration; it runs only when the settings choose
        /// the Rounding approach.
        /// </summary>
        public IEnumerable<WorkingTimesRoundingDueToPeriodViolationDto> CalculateWorkingTimesRoundingsDueToFlexitimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
                    ITimeFrameEnumeration creditedWorkingTimes, WorkingTimePeriodViolationDto flexitimePeriodViolations,
                    RoundingBaseType roundingBase,
                    FlexitimePeriodViolationSettingsDto violationSettings = null)
        {
            CheckUtils.EnsureNotNull(workingTimePeriodsOfWorkingDay, flexitimePeriodViolations);

            // Missing settings, a non-rounding approach, no violations or no credited times give
            // an empty result.
            if (!flexitimePeriodViolations.AreViolationsExisting || creditedWorkingTimes.Empty() ||
                violationSettings == null ||
                violationSettings.ViolationPunishmentApproach != ViolationPunishmentApproachType.Rounding)
            {
                return Enumerable.Empty<WorkingTimesRoundingDueToPeriodViolationDto>();
            }

            IEnumerable<ITimeFrame> specifiedFlexitimeTimeFrames =
                workingTimePeriodsOfWorkingDay.Where(x => x.IsFlexitimePeriodDefined).Select(x => x.FlexitimePeriod)

                    // ensure, that the logic for rounding starts with definedFlexitimePeriods[first] and
                    // ends it definedFlexitimePeriods[end] to improve handling for decreasing of rounding
                    .OrderBy(flexitimePeriod => flexitimePeriod.Start).ToList();

            // Without a defined flexitime period there is no edge to round against.
            if (specifiedFlexitimeTimeFrames.Empty())
            {
                return Enumerable.Empty<WorkingTimesRoundingDueToPeriodViolationDto>();
            }

            // Starts as the credited times and shrinks after each rounding, so the end rounding
            // never re-rounds time already cut at the start.
            ITimeFrameEnumeration remainingWorkingTimes = creditedWorkingTimes;

            var timeFrameSubstractor = new TimeFrameSubtractor();

            // The violations are sorted by start and handed to each pass, which picks the ones
            // before or after its flexitime period.
            ITimeFrameEnumeration flexitimeViolationPeriodsOrderedByStart =
                flexitimePeriodViolations.ViolationPeriods.Select(violationPeriod => violationPeriod)
                    .OrderBy(violationPeriod => violationPeriod.Start).ToTimeFrameEnumeration(false);

            var workingTimesRoundingsDueToPeriodViolations = new List<WorkingTimesRoundingDueToPeriodViolationDto>();
            // Runs exactly two passes: the first flexitime period bounds rounding of the start of
            // working time, and the last bounds rounding of the end; with a single flexitime
            // period, both passes use it.
            foreach ((ITimeFrame roundingRange, WorkingTimesPositionRoundingType workingTimesPositionRoundingType) in new [] {
                (specifiedFlexitimeTimeFrames.First(), WorkingTimesPositionRoundingType.RoundStartOfWorkingTimes),
                (specifiedFlexitimeTimeFrames.Last(), WorkingTimesPositionRoundingType.RoundEndOfWorkingTimes)})
            {
                // Each pass rounds the remaining times against its flexitime period, which also
                // serves as the rounding range.
                WorkingTimesRoundingDueToPeriodViolationDto workingTimesRoundingsDueToPeriodViolationResult = this.RoundWorkingTimesOfDefinedFlexitimePeriod(
                    roundingRange, flexitimeViolationPeriodsOrderedByStart, remainingWorkingTimes, workingTimesPositionRoundingType, roundingBase, violationSettings);

                // Null means no rounding was due for that edge, and the remaining times stay
                // unchanged.
                if (workingTimesRoundingsDueToPeriodViolationResult != null)
                {
                    workingTimesRoundingsDueToPeriodViolations.Add(workingTimesRoundingsDueToPeriodViolationResult);

                    // keep for later logic
                    remainingWorkingTimes = timeFrameSubstractor.SubtractTimeFrames(remainingWorkingTimes, workingTimesRoundingsDueToPeriodViolationResult.RoundedWorkingTimes);
                }
            }

            return workingTimesRoundingsDueToPeriodViolations;
        }
        /// <summary>
        /// Rounds one edge of the remaining working times against one flexitime period, but only if
        /// the violations on that side of it reach the configured minimum.
        /// </summary>
        private WorkingTimesRoundingDueToPeriodViolationDto RoundWorkingTimesOfDefinedFlexitimePeriod(
            ITimeFrame definedFlexitimePeriod, ITimeFrameEnumeration flexitimeViolations,
            ITimeFrameEnumeration remainingWorkingTimes,
            WorkingTimesPositionRoundingType workingTimesPositionRoundingType, RoundingBaseType roundingBaseType,
            FlexitimePeriodViolationSettingsDto violationSettings)
        {
            CheckUtils.EnsureNotNull(definedFlexitimePeriod, flexitimeViolations, remainingWorkingTimes, violationSettings);

            // determine, which violations (it depends on areas after or before a defined flexitime period to filter violation for rounding)
            PeriodRelation periodRelationBetweenViolationAndDefinedFlexitimePeriod = workingTimesPositionRoundingType == WorkingTimesPositionRoundingType.RoundStartOfWorkingTimes ? PeriodRelation.Before : PeriodRelation.After;

            // determine, which seconds tics should be rounded
            int minutesInSecondsToRound = 0;
            // With FullHour the rounding grid is anchored at minute 0; otherwise it is anchored at
            // the minute of the flexitime boundary being rounded, so a flexitime start at 07:15
            // anchors the start rounding at minute 15.
            if (roundingBaseType != RoundingBaseType.FullHour)
            {
                minutesInSecondsToRound = workingTimesPositionRoundingType == WorkingTimesPositionRoundingType.RoundEndOfWorkingTimes
                    ? definedFlexitimePeriod.EndInterval.Minute
                    : definedFlexitimePeriod.StartInterval.Minute;
            }

            // evaluate violations, which stick to scheduled flexitime frame
            var stickingViolations =
                flexitimeViolations.Where(
                    flexitimeViolation =>
                        flexitimeViolation.GetRelation(definedFlexitimePeriod) ==
                        periodRelationBetweenViolationAndDefinedFlexitimePeriod).ToTimeFrameEnumeration();

            // check, if relevant minimum of violation is exceeded or minimum is not configured
            if (((WorkingTimePeriodViolationSettingsDto)violationSettings).MinimalViolationAsTimeSpan != null && stickingViolations.TotalDuration < ((WorkingTimePeriodViolationSettingsDto)violationSettings).MinimalViolationAsTimeSpan)
            {
                // Violations on that side total less than the minimum, for example 5 minutes
                // against a 10-minute minimum, so this edge is not rounded.
                return null;
            }

            // compute rounding for and segment of boundary
            return RoundWorkingTimes(
                remainingWorkingTimes, workingTimesPositionRoundingType,
                minutesInSecondsToRound, ((WorkingTimePeriodViolationSettingsDto)violationSettings).RoundingSettings.RoundDownToMinuteStep, definedFlexitimePeriod);
        }

        /// <summary>
        /// Rounds credited working times per core time violation frame: a late start rounds the
        /// booked start up and an early end rounds the booked end down, applied to the remaining
        /// booked frames that overlap the core period.
        /// </summary>
        public IEnumerable<WorkingTimesRoundingDueToPeriodViolationDto> CalculateWorkingTimesRoundingsDueToCoreTimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            ITimeFrameEnumeration creditedWorkingTimes, WorkingTimePeriodViolationDto coreTimePeriodViolations,
            RoundingBaseType roundingBase,
            CoreTimePeriodViolationSettingsDto violationSettings)
        {
            CheckUtils.EnsureNotNull(workingTimePeriodsOfWorkingDay, creditedWorkingTimes, coreTimePeriodViolations);

            bool isFelxitimeSpecified = violationSettings != null;

            // Null settings, no credited times or no violations give an empty result.
            if (creditedWorkingTimes.Empty() || !isFelxitimeSpecified || !coreTimePeriodViolations.AreViolationsExisting)
            {
                return Enumerable.Empty<WorkingTimesRoundingDueToPeriodViolationDto>();
            }

            ITimeFrameEnumeration remainingWorkingTimes = creditedWorkingTimes;
            var timeFrameSubstractor = new TimeFrameSubtractor();

            IList<WorkingTimesRoundingDueToPeriodViolationDto> workingTimesRoundingsDueToPeriodViolations = new List<WorkingTimesRoundingDueToPeriodViolationDto>();
            foreach (ITimeFrame coreTimePeriodViolationPeriod in coreTimePeriodViolations.ViolationPeriods)
            {
                // A missing minimum counts as zero, so every frame is then considered; with a
                // minimum set, shorter frames are skipped.
                if (((WorkingTimePeriodViolationSettingsDto)violationSettings).MinimalViolationAsTimeSpan.GetValueOrDefault() > coreTimePeriodViolationPeriod.Duration)
                {
                    continue;
                }

                // Single throws if the violation frame lies inside no defined core period or
                // inside more than one.
                ITimeFrame definedCoreTimePeriod =
                    workingTimePeriodsOfWorkingDay.Single(
                        x =>
                            x.IsCoreTimePeriodDefined && x.CoreTimePeriod.HasInside(coreTimePeriodViolationPeriod))
                        .CoreTimePeriod;

                // A frame starting at the core start marks a late arrival, and one ending at the
                // core end marks an early leave; a frame covering the whole core period is both.
                var isViolatingCoreTimePeriodAtStart = definedCoreTimePeriod.StartInterval == coreTimePeriodViolationPeriod.StartInterval;
                var isViolationgCoreTimePeriodAtEnd = definedCoreTimePeriod.EndInterval == coreTimePeriodViolationPeriod.EndInterval;
                // Passes unless PunishOnlyAtStart meets a frame that is not at the start, or
                // PunishOnlyAtEnd meets a frame that is not at the end.
                if ((violationSettings.ViolationTypeToPunish != CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtStart ||
                     isViolatingCoreTimePeriodAtStart) && (
                    violationSettings.ViolationTypeToPunish != CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtEnd ||
                    isViolationgCoreTimePeriodAtEnd))
                {
                    // Rounding works on the still-remaining booked frames that touch this core
                    // period, not on the violation frame itself; if none remain, the frame is
                    // skipped.
                    ITimeFrameEnumeration bookedViolationPeriod =
                        remainingWorkingTimes.GetOverlappingPeriods(definedCoreTimePeriod);

                    if (bookedViolationPeriod.Empty())
                    {
                        continue;
                    }
                    bool roundViolationAtBeginning = false;
                    bool roundViolationAtEnd = false;
                    // Translates the punish setting into the sides to round; a side is rounded
                    // only when this frame actually violates it, and unknown settings throw.
                    switch (violationSettings.ViolationTypeToPunish)
                    {
                        case CoreTimePeriodViolationTypeToPunishType.PunishAtStartAndEnd:
                            roundViolationAtBeginning = isViolatingCoreTimePeriodAtStart;
                            roundViolationAtEnd = isViolationgCoreTimePeriodAtEnd;
                            break;
                        case CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtStart:
                            roundViolationAtBeginning = isViolatingCoreTimePeriodAtStart;
                            break;
                        case CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtEnd:
                            roundViolationAtEnd = isViolationgCoreTimePeriodAtEnd;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                    if (!roundViolationAtBeginning && !roundViolationAtEnd)
                        continue;
                    int beginningRoundingBase, endRoundingBase;
                    // FullHour anchors both roundings at minute 0, while WorkingTimePeriod anchors
                    // them at the minutes of the core start and end, so core 09:30–15:45 gives 30
                    // and 45.
                    switch (roundingBase)
                    {
                        case RoundingBaseType.FullHour:
                            beginningRoundingBase = endRoundingBase = 0;
                            break;
                        case RoundingBaseType.WorkingTimePeriod:
                            beginningRoundingBase = definedCoreTimePeriod.StartInterval.Minute;
                            endRoundingBase = definedCoreTimePeriod.EndInterval.Minute;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                    // Collects the start and end results for this frame so both can be removed
                    // from the remaining times together.
                    IList<WorkingTimesRoundingDueToPeriodViolationDto> currentViolationResults = new List<WorkingTimesRoundingDueToPeriodViolationDto>();
                    if (roundViolationAtBeginning)
                    {
                        // No rounding range is passed here, so the rounded position is not
                        // clamped.
                        WorkingTimesRoundingDueToPeriodViolationDto beginningRoundingResult = this.RoundWorkingTimes((ITimeFrameEnumeration)bookedViolationPeriod,
                            WorkingTimesPositionRoundingType.RoundStartOfWorkingTimes,
                            beginningRoundingBase,
                            ((WorkingTimePeriodViolationSettingsDto)violationSettings).RoundingSettings.RoundDownToMinuteStep);

                        if (beginningRoundingResult != null)
                        {
                            currentViolationResults.Add(beginningRoundingResult);

                            // The start rounding's cut is removed first, so the end rounding works
                            // on what is left of the booked frames.
                            bookedViolationPeriod = timeFrameSubstractor.SubtractTimeFrames(bookedViolationPeriod,
                                beginningRoundingResult.RoundedWorkingTimes);
                        }
                    }

                    if (roundViolationAtEnd)
                    {
                        WorkingTimesRoundingDueToPeriodViolationDto endRoundingResult = this.RoundWorkingTimes((ITimeFrameEnumeration)bookedViolationPeriod,
                            WorkingTimesPositionRoundingType.RoundEndOfWorkingTimes,
                            endRoundingBase,
                            ((WorkingTimePeriodViolationSettingsDto)violationSettings).RoundingSettings.RoundDownToMinuteStep);

                        if (endRoundingResult != null)
                        {
                            currentViolationResults.Add(endRoundingResult);
                        }
                    }

                    // keep for later logic
                    remainingWorkingTimes = timeFrameSubstractor.SubtractTimeFrames(remainingWorkingTimes,
                        currentViolationResults.SelectMany(x => x.RoundedWorkingTimes));

                    // prepare total result
                    workingTimesRoundingsDueToPeriodViolations.AddRange(currentViolationResults);
                }
            }

            return workingTimesRoundingsDueToPeriodViolations;
        }

        /// <summary>
        /// Round working timeframe and calculates the summed reduction
        /// </summary>
        /// <param name="roundingBase">
        /// A value between 0 and 59
        /// </param>
        /// <param name="minuteStep">
        /// A value between 1 and 55
        /// example for 5 min steps, 11:23:27 gets rounded to 11:25:00
        /// The minuteStep has to be an integer divisor of 60 e.g. 1, 2, 3, 4, 5, 6, 10, 15, 20 or 30
        /// </param>
        /// <param name="roundingRange">
        /// A TimeFrame restricting the rounding.
        /// This will help to prevent unwanded rounding on violations bordering on core time periods.
        /// </param>
        public WorkingTimesRoundingDueToPeriodViolationDto RoundWorkingTimes(
            ITimeFrameEnumeration workingTimes,
            WorkingTimesPositionRoundingType workingTimesPositionRoundingType,
            int roundingBase, int minuteStep, ITimeFrame roundingRange = null)
        {
            CheckUtils.EnsureNotNull(workingTimes);

            if (minuteStep < 1 || minuteStep > 55)
            {
                throw new ArgumentException("the value for the minute step to round must be between 1 and 55");
            }
            if (60 % minuteStep != 0)
            {
                throw new ArgumentException("the minute step must be an integer divisor of 60");
            }
            if (roundingBase < 0 || roundingBase > 59)
            {
                throw new ArgumentException("the value for the rounding base must be between 0 and 59");
            }

            // Empty input gives null, the same signal as when nothing would move.
            if (workingTimes.Empty())
            {
                return null;
            }

            var timeFrameSubstractor = new TimeFrameSubtractor();

            var roundingModeType = RoundingModeType.RoundDown;
            DateTime workingTimePositionToRound;
            // The start of working time is rounded up and the end is rounded down, so rounding can
            // only shrink the working times.
            switch (workingTimesPositionRoundingType)
            {
                case WorkingTimesPositionRoundingType.RoundStartOfWorkingTimes:
                    workingTimePositionToRound = workingTimes.StartInterval;
                    roundingModeType = RoundingModeType.RoundUp;
                    break;
                case WorkingTimesPositionRoundingType.RoundEndOfWorkingTimes:
                    workingTimePositionToRound = workingTimes.EndInterval;
                    roundingModeType = RoundingModeType.RoundDown;
                    break;
                default:
                    throw new NotSupportedException();
            }

            DateTime roundedWorkingTimePosition = RoundingUtils.RoundDateTime(workingTimePositionToRound, roundingModeType, minuteStep, roundingBase);

            // With a range, the result may not cross the range boundary: an end is raised to at
            // least the range end, and a start is lowered to at most the range start. A start of
            // 06:50 that would round up to 07:15 against a range starting at 07:00 moves only to
            // 07:00.
            if (roundingRange != null)
            {
                switch (roundingModeType)
                {
                    case RoundingModeType.RoundDown:
                        // prevent unwanted rounding
                        roundedWorkingTimePosition = DateTimeUtils.Max(roundedWorkingTimePosition, roundingRange.EndInterval);
                        break;
                    case RoundingModeType.RoundUp:
                        // prevent unwanted rounding
                        roundedWorkingTimePosition = DateTimeUtils.Min(roundedWorkingTimePosition, roundingRange.StartInterval);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }

            // If the position does not move, there is no rounding result.
            if (workingTimePositionToRound == roundedWorkingTimePosition)
            {
                return null;
            }

            // The correction frame spans from the original to the rounded position, so an end at
            // 17:07 rounded down to 17:00 gives 17:00–17:07.
            var workingTimesCorrectionPeriod = new TimeFrame(DateTimeUtils.Min(workingTimePositionToRound, roundedWorkingTimePosition),
                                                DateTimeUtils.Max(workingTimePositionToRound, roundedWorkingTimePosition), IntervalEdge.Open);
            // Only the parts of the working times inside the correction frame are cut; they become
            // RoundedWorkingTimes, which callers subtract from their remaining times.
            ITimeFrameEnumeration intersections = workingTimes.GetIntersections(workingTimesCorrectionPeriod);

            // evaluate all overlapring times to be able to undo rounding 
            ITimeFrameEnumeration overlappingTimes = workingTimes.GetOverlappingPeriods(workingTimesCorrectionPeriod);

            // refine remaining working times
            ITimeFrameEnumeration remainingWorkingTimes = timeFrameSubstractor.SubtractTimeFrames(workingTimes, intersections);

            // refine reduced working times WorkingTimesRoundingDueToReductionOfWorkingTimesDto
            ITimeFrame reducedWorkingTimes;

            // After is the frame left at the rounded edge: the last remaining frame when the end
            // was rounded down and the first when the start was rounded up, or null if nothing
            // remains.
            switch (roundingModeType)
            {
                case RoundingModeType.RoundDown:
                    reducedWorkingTimes = remainingWorkingTimes.LastOrDefault();
                    break;
                case RoundingModeType.RoundUp:
                    reducedWorkingTimes = remainingWorkingTimes.FirstOrDefault();
                    break;
                default:
                    throw new NotSupportedException();
            }

            // Before holds the whole frames touched by the correction, for comparison with After;
            // ReducedWorkingTimes is the total length cut, 7 minutes for the 17:00–17:07 cut.
            return new WorkingTimesRoundingDueToPeriodViolationDto
            {
                Before = overlappingTimes,
                After = reducedWorkingTimes,
                RoundedWorkingTimes = intersections,
                ReducedWorkingTimes = intersections.TotalDuration
            };
        }

        /// <summary>
        /// Treats every rounded-away part as a break and subtracts all of them from the credited
        /// working times, so the credited result reflects the rounding punishments.
        /// </summary>
        public ITimeFrameEnumeration ConsiderBreaksInCreditedWorkingTimes(ITimeFrameEnumeration creditedWorkingTimes, WorkingTimePeriodViolationPunishmentsDto violationPunishments)
        {
            CheckUtils.EnsureNotNull(creditedWorkingTimes, violationPunishments);

            // With no roundings, the given enumeration itself is returned.
            if (violationPunishments.Roundings == null || violationPunishments.Roundings.Empty())
            {
                return creditedWorkingTimes;
            }

            // Flattens the RoundedWorkingTimes of all roundings into one enumeration before
            // subtracting.
            ITimeFrameEnumeration breaks =
                (from x in violationPunishments.Roundings
                from y in x.RoundedWorkingTimes
                select y).ToTimeFrameEnumeration();

            var timeFrameSubstractor = new TimeFrameSubtractor();

            return timeFrameSubstractor.SubtractTimeFrames(creditedWorkingTimes, breaks);
        }
        #endregion ***** Interface Members *****
    }
}
