/*
 * Turns one day's time bookings and work schedule into booked and defined breaks, then works out
 * how much break time each kind of defined break still requires. CalculateBookedBreaks reads the
 * gaps between consecutive booking pairs as booked breaks, and GetDefinedBreaksOfWorkingDay builds
 * the four kinds of defined breaks from a daily schedule. CalculateBreakEvaluation takes both
 * results and evaluates fixed, flexible, working-time-dependent and working-day breaks in that
 * order. In dependent mode, each kind's results are passed on to the next as breaks already taken.
 * The class keeps no fields, so every result comes from the arguments alone, although
 * CalculateBookedBreaks writes CalculationTimestamp on the bookings it receives.
 */
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using System.Linq;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Schedules.Calculation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebCore.Calculation {

    public class BreakCalculationCore : IBreakCalculationCore {

        #region members

        #endregion

        #region constructors and destructors

        public BreakCalculationCore() {
            // intentionally left blank
        }

        #endregion

        #region public methods

        /// <summary>
        /// A booked break is the gap between two sorted pairs: a pair's Second opens a pending
        /// break and the next pair's First closes it, so three consecutive pairs give two breaks.
        /// Where adjusted working time exists, the bookings' CalculationTimestamp is overwritten
        /// with its start or end, so the breaks follow the adjusted times. Example: pairs
        /// 08:00–12:00 and 12:30–17:00 give one break 12:00–12:30, and 17:00 is left pending for
        /// the check after the loop.
        /// </summary>
        public IList<BookedBreakDto> CalculateBookedBreaks(IEnumerable<CalculationTimeBookingPairDto> timeBookingPairsOfDay, Date workingDay, IEnumerable<ITimeFrame> bookingTimeFrames) {
            if (timeBookingPairsOfDay == null || !timeBookingPairsOfDay.Any()) {
                return new List<BookedBreakDto>();
            }

            IList<BookedBreakDto> bookedBreaks = new List<BookedBreakDto>();
            List<CalculationTimeBookingPairDto> timeBookingPairsOfDayList = timeBookingPairsOfDay.ToList();
            // Sorting uses the pairs' own comparison, and the result decides which gaps become
            // breaks. Only the copied list is reordered; the pair objects are shared with the
            // caller.
            timeBookingPairsOfDayList.Sort();
            // Holds the bookings of the break that is currently open; a non-empty list means an
            // earlier Second is waiting for the next First.
            IList<CalculationTimeBookingDto> bookingsOfBreak = new List<CalculationTimeBookingDto>();
            foreach (CalculationTimeBookingPairDto timeBookingPair in timeBookingPairsOfDayList) {
                if (bookingsOfBreak.Any()) {
                    if (timeBookingPair.First != null) {
                        CalculationTimeBookingDto lastBookingOfBreak = timeBookingPair.First;
                        // The closing booking takes the start of the adjusted working time, so the
                        // break ends where credited work resumes rather than at the raw booking.
                        if (timeBookingPair.AdjustedBookedWorkingTime != null && timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments != null) {
                            lastBookingOfBreak.CalculationTimestamp = timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments.StartInterval;
                        }
                        bookingsOfBreak.Add(lastBookingOfBreak);
                        CalculationTimeBookingDto first = timeBookingPair.First;
                        if (timeBookingPair.AdjustedBookedWorkingTime != null && timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments != null) {
                            first.CalculationTimestamp = timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments.StartInterval;
                        }
                        // TimeBookings is copied with ToList because bookingsOfBreak is cleared
                        // right after the break is stored.
                        BookedBreakDto bookedBreak = new BookedBreakDto(workingDay) {
                            First = bookingsOfBreak.First(),
                            Second = first,
                            TimeBookings = bookingsOfBreak.ToList(),
                            Duration = TimeSpan.Zero
                        };

                        // Only complete breaks get a duration. Summing the intersections with each
                        // booking time frame counts only the parts of the gap that lie inside
                        // those frames. Example: a gap of 12:00–12:30 with a single frame
                        // 06:00–12:20 gives 20 minutes.
                        if (bookedBreak.IsComplete) {
                            // The intersections with all time frames are summed up.
                            foreach (var timeFrame in bookingTimeFrames) {
                                bookedBreak.Duration += timeFrame.GetDurationOfIntersection(bookedBreak.ToTimeFrame());
                            }

                        } else {
                            bookedBreak.Duration = TimeSpan.Zero;
                        }

                        bookedBreaks.Add(bookedBreak);
                        bookingsOfBreak.Clear();
                        // After the list is cleared, this pair's Second opens the next pending
                        // break, so pairs chain without gaps being skipped.
                        if (timeBookingPair.Second != null) {
                            CalculationTimeBookingDto second = timeBookingPair.Second;
                            if (timeBookingPair.AdjustedBookedWorkingTime != null && timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments != null) {
                                second.CalculationTimestamp = timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments.EndInterval;
                            }
                            bookingsOfBreak.Add(second);
                        }

                        continue;
                    }
                    // A pair without a First cannot close the break, so all its bookings are added
                    // to the open break, which stays pending.
                    bookingsOfBreak.AddRange(timeBookingPair.TimeBookings);
                    continue;
                }

                // With no break open, the pair's Second opens one, timestamped at the end of the
                // adjusted working time. A pair whose Second is null opens nothing.
                if (timeBookingPair.Second != null) {
                    CalculationTimeBookingDto second = timeBookingPair.Second;
                    if (timeBookingPair.AdjustedBookedWorkingTime != null && timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments != null) {
                        second.CalculationTimestamp = timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments.EndInterval;
                    }
                    bookingsOfBreak.Add(second);
                }
            }

            // Leftover bookings form a break that was never closed. The first booking of type
            // Cancel, Go, OfficialAbsence or Delegation produces an open break with only First and
            // zero duration, and the method returns at once. If none of them has such a type, no
            // trailing break is added.
            if (bookingsOfBreak.Any()) {
                foreach (CalculationTimeBookingDto timeBooking in bookingsOfBreak) {
                    switch (timeBooking.BookingType) {
                        case BookingType.Cancel:
                        case BookingType.Go:
                        case BookingType.OfficialAbsence:
                        case BookingType.Delegation:
                            var bookedBreak = new BookedBreakDto(workingDay) {
                                First = timeBooking,
                                Duration = TimeSpan.Zero
                            };
                            bookedBreaks.Add(bookedBreak);
                            return bookedBreaks;
                    }
                }
            }

            return bookedBreaks;
        }

        /// <summary>
        /// Maps each of the four break lists of the schedule to its per-day DTO. A null schedule or
        /// null list gives an empty sequence. ToList runs the mapping immediately, so
        /// globalEvaluationParameters is read here, and only when a flexible,
        /// working-time-dependent or working-day list has elements.
        /// </summary>
        public DefinedBreaksAtWorkingDayDto GetDefinedBreaksOfWorkingDay(Date workingDay, DailyWorkScheduleDto workSchedule, ITimeFrame configuredValidityTimePeriod, IEnumerable<ITimeFrame> bookingTimeFrames, GlobalEvaluationParametersDto globalEvaluationParameters) {

            // Fixed and flexible breaks become concrete time frames through
            // configuredValidityTimePeriod. The two other kinds carry only their WorkedHours and
            // Duration thresholds.
            IEnumerable<DefinedFixedBreakAtWorkingDayDto> definedFixedBreaks = workSchedule?.DefinedFixedBreaks?.Select(b => new DefinedFixedBreakAtWorkingDayDto(b.ToTimeFrame(configuredValidityTimePeriod))).ToList() ?? Enumerable.Empty<DefinedFixedBreakAtWorkingDayDto>();
            IEnumerable<DefinedFlexibleBreakAtWorkingDayDto> definedFlexibleBreaks = workSchedule?.DefinedFlexibleBreaks?.Select(b => new DefinedFlexibleBreakAtWorkingDayDto(b.ToTimeFrame(configuredValidityTimePeriod), b.IsForced, globalEvaluationParameters.BreakParameters.FlexibleBreakSubtractBreakFromWorkingTime, b.DefinedDuration)).ToList() ?? Enumerable.Empty<DefinedFlexibleBreakAtWorkingDayDto>();
            IEnumerable<DefinedWorkingTimeDependentBreakAtWorkingDayDto> definedWorkingHoursDependingBreaks = workSchedule?.DefinedWorkingHoursDependingBreaks?.Select(b => new DefinedWorkingTimeDependentBreakAtWorkingDayDto(b.WorkedHours, b.Duration, b.IsForced, globalEvaluationParameters.BreakParameters)).ToList() ?? Enumerable.Empty<DefinedWorkingTimeDependentBreakAtWorkingDayDto>();
            IEnumerable<DefinedWorkingDayBreakAtWorkingDayDto> definedWorkingDayBreaks = workSchedule?.DefinedWorkingDayBreaks?.Select(b => new DefinedWorkingDayBreakAtWorkingDayDto(b.WorkedHours, b.Duration, b.IsForced, globalEvaluationParameters.BreakParameters)).ToList() ?? Enumerable.Empty<DefinedWorkingDayBreakAtWorkingDayDto>();

            return new DefinedBreaksAtWorkingDayDto(workingDay) {
                FixedBreaks = definedFixedBreaks,
                FlexibleBreaks = definedFlexibleBreaks,
                WorkingTimeDependentBreaks = definedWorkingHoursDependingBreaks,
                WorkingDayBreaks = definedWorkingDayBreaks
            };
        }

        /// <summary>
        /// creditedWorkingTimes are the periods counted as work. totalTime is the amount of time
        /// that working-day breaks are measured against. bookedBreaks come from
        /// CalculateBookedBreaks. isEvaluatingBreaksDependently decides whether breaks evaluated
        /// for one kind count as already taken for the kinds after it.
        /// </summary>
        public BreakEvaluationDto CalculateBreakEvaluation(ITimeFrameEnumeration creditedWorkingTimes, TimeSpan totalTime, DefinedBreaksAtWorkingDayDto definedBreaksOfDay, IEnumerable<BookedBreakDto> bookedBreaks, IEnumerable<ITimeFrame> bookingTimeFrames, OverallBreakSettingsDto overallBreakSettings, TimeSpan minimumDurationOfRestBreak, Boolean isEvaluatingBreaksDependently) {
            CheckUtils.EnsureNotNull(creditedWorkingTimes, definedBreaksOfDay, bookedBreaks, overallBreakSettings);

            // Without defined breaks, an empty evaluation is returned and no kind is calculated.
            if (definedBreaksOfDay == null || !definedBreaksOfDay.AreBreaksDefined) {
                return new BreakEvaluationDto();
            }

            // Only complete booked breaks count, clipped to the booking time frames. The open
            // trailing break that CalculateBookedBreaks can add is therefore ignored.
            ITimeFrameEnumeration bookedBreakTimeFrames = bookedBreaks.Where(x => x.IsComplete).Select(x => x.ToTimeFrame()).ToTimeFrameEnumeration(false).GetIntersections(bookingTimeFrames);
            IList<EvaluatedBreakForSubtractionDto> evaluatedBreaksForSubtractions = new List<EvaluatedBreakForSubtractionDto>();
            BreakTypeEvaluationDto fixedBreaks = CalculateFixedBreaks(definedBreaksOfDay.FixedBreaks, creditedWorkingTimes);
            // In dependent mode, each kind's results are appended before the next kind runs.
            // Otherwise the list stays empty and every kind sees only the booked breaks.
            if (isEvaluatingBreaksDependently) {
                evaluatedBreaksForSubtractions.AddRange(fixedBreaks.EvaluatedBreaksForSubtraction);
            }
            BreakTypeEvaluationDto flexibleBreaks = CalculateFlexibleBreaks(definedBreaksOfDay.FlexibleBreaks, creditedWorkingTimes, bookedBreakTimeFrames, evaluatedBreaksForSubtractions, new DefinedRestBreakSettingsDto { IsConsideringAllBreaks = overallBreakSettings.IsConsideringAllBreaksForFlexibleBreak, MinimumDuration = minimumDurationOfRestBreak });
            if (isEvaluatingBreaksDependently) {
                evaluatedBreaksForSubtractions.AddRange(flexibleBreaks.EvaluatedBreaksForSubtraction);
            }
            BreakTypeEvaluationDto workingTimeDependentBreaks = CalculateWorkingTimeDependentBreaks(definedBreaksOfDay.WorkingTimeDependentBreaks, creditedWorkingTimes, bookedBreakTimeFrames, evaluatedBreaksForSubtractions, new DefinedRestBreakSettingsDto { IsConsideringAllBreaks = overallBreakSettings.IsConsideringAllBreaksForWorkingTimeDependentBreak, MinimumDuration = minimumDurationOfRestBreak });
            if (isEvaluatingBreaksDependently) {
                evaluatedBreaksForSubtractions.AddRange(workingTimeDependentBreaks.EvaluatedBreaksForSubtraction);
            }
            // With dependent mode off, the list is empty and totalTime passes through unchanged.
            // Example: 9h with earlier subtractions of 30 and 15 minutes gives the working-day
            // breaks 8h15m.
            TimeSpan totalTimeAfterRestfulBreak = totalTime - evaluatedBreaksForSubtractions.Sum(b => b.Duration);
            BreakTypeEvaluationDto workingDayBreaks = CalculateWorkingDayBreaks(definedBreaksOfDay.WorkingDayBreaks, totalTimeAfterRestfulBreak, bookedBreakTimeFrames, evaluatedBreaksForSubtractions, new DefinedRestBreakSettingsDto { IsConsideringAllBreaks = overallBreakSettings.IsConsideringAllBreaksForWorkingDayBreak, MinimumDuration = minimumDurationOfRestBreak });
            if (isEvaluatingBreaksDependently) {
                evaluatedBreaksForSubtractions.AddRange(workingDayBreaks.EvaluatedBreaksForSubtraction);
            }
            return new BreakEvaluationDto(fixedBreaks, flexibleBreaks, workingTimeDependentBreaks, workingDayBreaks);

        }

        #region BreakTypeEvaluation for fixedBreaks

        /// <summary>
        /// Each fixed break window is intersected with every credited working period. Every overlap
        /// is fully credited as a forced break, whatever was booked.
        /// </summary>
        public BreakTypeEvaluationDto CalculateFixedBreaks(IEnumerable<DefinedFixedBreakAtWorkingDayDto> definedFixedBreaks, ITimeFrameEnumeration creditedWorkingTimes) {
            CheckUtils.EnsureNotNull(definedFixedBreaks, creditedWorkingTimes);
            var evaluatedBreaks = new List<ForcedBreakDto>();
            TimeSpan totalDurationOfBreaks = TimeSpan.Zero;
            foreach (DefinedFixedBreakAtWorkingDayDto definedFixedBreak in definedFixedBreaks) {
                foreach (ITimeFrame creditedWorkingTime in creditedWorkingTimes) {
                    ITimeFrame creditedBreak = creditedWorkingTime.GetIntersection(definedFixedBreak.BreakTimePeriod);
                    // Empty or zero-length overlaps are skipped. Example: a fixed break
                    // 12:00–12:45 against credited 08:00–12:30 and 12:40–17:00 gives two forced
                    // breaks of 30 and 5 minutes, 35 minutes in total.
                    if (creditedBreak != null && creditedBreak.Duration > TimeSpan.Zero) {
                        evaluatedBreaks.Add(new ForcedBreakDto(creditedBreak, BreakType.FixedBreak));
                        totalDurationOfBreaks += (creditedBreak != null ? creditedBreak.Duration : TimeSpan.Zero);
                    }
                }
            }
            // Fixed breaks give forced breaks only, with no working-time subtractions and no
            // informative part.
            return new BreakTypeEvaluationDto(totalDurationOfBreaks, evaluatedBreaks, Enumerable.Empty<WorkingTimeSubtractionDto>(), TimeSpan.Zero, Enumerable.Empty<InformativeBreakDto>());
        }

        #endregion

        #region BreakTypeEvaluation for flexibleBreaks

        /// <summary>
        /// For each flexible break window, break time already taken inside the window is deducted
        /// from the defined duration, and any remainder is placed into the free part of the window.
        /// Depending on IsForced and SubtractBreakFromWorkingTime, that remainder is a forced
        /// break, a working-time subtraction, an informative break, or nothing.
        /// </summary>
        public BreakTypeEvaluationDto CalculateFlexibleBreaks(IEnumerable<DefinedFlexibleBreakAtWorkingDayDto> definedFlexibleBreaks, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakForSubtractionDto> previousEvaluatedBreaks, DefinedRestBreakSettingsDto definedRestBreakSettings) {
            CheckUtils.EnsureNotNull(definedFlexibleBreaks, creditedWorkingTimes, bookedBreaks, previousEvaluatedBreaks, definedRestBreakSettings);
            if (creditedWorkingTimes.Empty() || definedFlexibleBreaks.Empty()) {
                return new BreakTypeEvaluationDto();
            }
            // The overall frame of all credited working times, used only to check that a flexible
            // window lies inside it.
            ITimeFrame creditedWorkingTimesTotalInterval = creditedWorkingTimes.ToTimeFrame();

            var subtractor = new TimeFrameSubtractor();
            var forcedBreaks = new List<ForcedBreakDto>();
            var workingTimeSubtractions = new List<WorkingTimeSubtractionDto>();
            var informativeBreaks = new List<InformativeBreakDto>();
            foreach (DefinedFlexibleBreakAtWorkingDayDto definedFlexibleBreak in definedFlexibleBreaks) {
                // A window that starts before or ends after this overall frame is skipped entirely
                // and yields no break.
                if (creditedWorkingTimesTotalInterval.HasInside(definedFlexibleBreak.BreakTimePeriod)) {
                    TimeSpan remainingDuration = definedFlexibleBreak.DefinedDuration;

                    // Previous breaks are clipped to the window, and those that do not overlap it
                    // are dropped. For non-forced definitions, only booked and fixed breaks count
                    // (see GetRelevantPreviousBreaks).
                    IEnumerable<ITimeFrame> previousRestBreaks = GetRelevantPreviousBreaks(bookedBreaks, previousEvaluatedBreaks, definedFlexibleBreak.IsForced).Select(x => x.GetIntersection(definedFlexibleBreak.BreakTimePeriod)).Where(x => x != null);
                    // Unless all breaks are considered, pieces shorter than MinimumDuration do not
                    // reduce the required duration.
                    if (!definedRestBreakSettings.IsConsideringAllBreaks) {
                        previousRestBreaks = previousRestBreaks.Where(x => x.Duration >= definedRestBreakSettings.MinimumDuration);
                    }
                    // Materialised once, so the intersection and filter are not run again for both
                    // the sum and the subtraction.
                    previousRestBreaks = previousRestBreaks.ToList();
                    TimeSpan previousRestBreakDuration = previousRestBreaks.Sum(x => x.Duration.Ticks).ToTimeSpan();
                    // Example: 45 minutes defined, with a booked 20-minute break inside the window
                    // that meets the minimum, leaves 25 minutes to place. The result is zero or
                    // negative when enough break time was already taken.
                    remainingDuration -= previousRestBreakDuration;

                    // The window minus previous breaks is the free time. GetLastTimePeriods is
                    // asked for remainingDuration of it. This is computed even when nothing
                    // remains, but it is used only when remainingDuration is positive.
                    IEnumerable<ITimeFrame> subtraction = subtractor.SubtractTimeFrames(definedFlexibleBreak.BreakTimePeriod.ToEnumerable(), previousRestBreaks, true).GetLastTimePeriods(remainingDuration);

                    if (remainingDuration > TimeSpan.Zero) {
                        // Forced with no subtraction gives ForcedBreakDto. Forced with subtraction
                        // gives WorkingTimeSubtractionDto. Non-forced with no subtraction gives
                        // InformativeBreakDto.
                        var isConsideringWorkedHours = !definedFlexibleBreak.SubtractBreakFromWorkingTime;
                        if (definedFlexibleBreak.IsForced) {
                            if (isConsideringWorkedHours) {
                                IEnumerable<ForcedBreakDto> evaluatedBreaksFromTimeFrames = ForcedBreakDto.GenerateForcedBreaksFromTimeFrames(subtraction, BreakType.FlexibleBreak);
                                forcedBreaks.AddRange(evaluatedBreaksFromTimeFrames);
                            } else {
                                IEnumerable<WorkingTimeSubtractionDto> workingTimeSubtractionsFromTimeFrames = WorkingTimeSubtractionDto.GenerateWorkingTimeSubtractionsFromTimeFrames(subtraction, BreakType.FlexibleBreak);
                                workingTimeSubtractions.AddRange(workingTimeSubtractionsFromTimeFrames);
                            }
                        } else {
                            // A non-forced break set to subtract from working time produces no
                            // result at all.
                            if (isConsideringWorkedHours) {
                                IEnumerable<InformativeBreakDto> evaluatedBreaksFromTimeFrames = InformativeBreakDto.GenerateInformativeBreaksFromTimeFrames(subtraction, BreakType.FlexibleBreak);
                                informativeBreaks.AddRange(evaluatedBreaksFromTimeFrames);
                            }

                        }
                    }
                }
            }

            // Forced breaks and working-time subtractions are added together into the forced
            // duration; informative breaks are totalled on their own.
            var forcedBreakDuration = workingTimeSubtractions.Concat<EvaluatedBreakDto>(forcedBreaks).Sum(evaluatedBreak => evaluatedBreak.Duration);
            var informativeBreakDuration = informativeBreaks.Sum(evaluatedBreak => evaluatedBreak.Duration);

            return new BreakTypeEvaluationDto(forcedBreakDuration, forcedBreaks, workingTimeSubtractions, informativeBreakDuration, informativeBreaks);
        }

        #endregion

        #region BreakTypeEvaluation for WorkedHoursDependedBreaks
        /// <summary>
        /// Each definition requires Duration of break for every WorkedHours of working time. The
        /// day is walked in steps from the first credited start, and missing break time is inserted
        /// wherever a checked span has too much work. Breaks inserted for one step or definition
        /// count as taken for every later check of the same forced or non-forced kind.
        /// </summary>
        public BreakTypeEvaluationDto CalculateWorkingTimeDependentBreaks(IEnumerable<DefinedWorkingTimeDependentBreakAtWorkingDayDto> definedWorkingTimeDependentBreaks, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakForSubtractionDto> previousEvaluatedBreaks, DefinedRestBreakSettingsDto definedRestBreakSettings) {
            CheckUtils.EnsureNotNull(definedWorkingTimeDependentBreaks, creditedWorkingTimes, bookedBreaks, previousEvaluatedBreaks, definedRestBreakSettings);

            if (definedWorkingTimeDependentBreaks.Empty() || creditedWorkingTimes.Empty()) {
                return new BreakTypeEvaluationDto();
            }

            var totalDurationBreaks = System.TimeSpan.Zero;
            var totalWorkingDurationBreaks = System.TimeSpan.Zero;
            var forcedBreaks = new List<ForcedBreakDto>();
            var workingTimeSubtractions = new List<WorkingTimeSubtractionDto>();
            var informativeBreaks = new List<InformativeBreakDto>();
            // Both sequences start with the same booked and previous breaks. Forced definitions
            // add only to allForcedBreaks and non-forced ones only to allRestBreaks, so neither
            // kind counts the other's inserted breaks.
            var allForcedBreaks = new[] { bookedBreaks, previousEvaluatedBreaks.Select(b => b.ToTimeFrame()) }.SelectMany(b => b).ToTimeFrameEnumeration(false);
            var allRestBreaks = new[] { bookedBreaks, previousEvaluatedBreaks.Select(b => b.ToTimeFrame()) }.SelectMany(b => b).ToTimeFrameEnumeration(false);
            var combiner = new TimeFrameCombiner();
            // Definitions run in ascending WorkedHours, so breaks for shorter thresholds exist
            // before longer thresholds are checked.
            foreach (var breakDefinition in definedWorkingTimeDependentBreaks.OrderBy(defBreak => defBreak.WorkedHours)) {
                // A zero threshold would make the next step equal the current start, so the loop
                // would never advance.
                if (breakDefinition.WorkedHours == TimeSpan.Zero) {
                    throw new DefinedBreaksAreInvalidException("worked hours setting of working time dependent break must not be 00:00");
                }
                // Start and end of day come from the first and last credited frames, which relies
                // on the enumeration being in time order.
                var startOfDay = creditedWorkingTimes.First().StartInterval;
                var endOfDay = creditedWorkingTimes.Last().EndInterval;
                var relevantPreviousBreaks = breakDefinition.IsForced ? allForcedBreaks : allRestBreaks;

                // Loop guard: the exception is raised on the 102nd pass, so at most 101 checks run
                // per definition.
                int x = 0;
                // Example: credited 08:00–17:00, 6h per 30 minutes. 08:00 plus 6h is 14:00, which
                // is before 17:00, so 08:00 is checked. A later start of 14:00 plus 6h reaches
                // 20:00 and ends the loop.
                for (DateTime startOfIntervalToCheck = startOfDay; startOfIntervalToCheck + breakDefinition.WorkedHours < endOfDay; ) {
                    if (x++ > 100) {
                        throw new InvalidOperationException($"detected infinite loop while calculating working time dependent break (start of working time: {startOfDay}, " +
                            $"worked hours: {breakDefinition.WorkedHours}, " +
                            $"break duration : {breakDefinition.Duration}, " +
                            $"end of working time: {endOfDay})");
                    }
                    var timeFrameToCheck = CalculateTimeFrameToCheckForWorkingTimeDependentBreak(startOfIntervalToCheck, breakDefinition);
                    // Missing time is zero when the checked span does not contain more than
                    // WorkedHours of counted work, or when it already contains enough break.
                    var missingBreakTime = CalculateMissingWorkingTimeDependentBreakTime(timeFrameToCheck, breakDefinition, definedRestBreakSettings, creditedWorkingTimes, relevantPreviousBreaks);

                    if (missingBreakTime > TimeSpan.Zero) {
                        var currentBreakTimeFrames = CalculateWorkingTimeDependentForcedBreakTimeFrames(creditedWorkingTimes, definedRestBreakSettings, breakDefinition, relevantPreviousBreaks, startOfIntervalToCheck, missingBreakTime);
                        if (breakDefinition.IsForced) {
                            if (breakDefinition.SubtractBreakFromWorkingTime) {
                                workingTimeSubtractions.AddRange(WorkingTimeSubtractionDto.GenerateWorkingTimeSubtractionsFromTimeFrames(currentBreakTimeFrames, BreakType.WorkingTimeDependentBreak));
                            } else {
                                forcedBreaks.AddRange(ForcedBreakDto.GenerateForcedBreaksFromTimeFrames(currentBreakTimeFrames, BreakType.WorkingTimeDependentBreak));
                            }
                            // Subtractions and forced breaks both add to the forced total.
                            totalWorkingDurationBreaks += currentBreakTimeFrames.ToTimeFrameEnumeration(false).TotalDuration;
                            // The new frames are merged into the running list, and
                            // relevantPreviousBreaks is pointed at it, so the next step and later
                            // definitions treat these breaks as taken.
                            allForcedBreaks = combiner.Combine(allForcedBreaks.Concat(currentBreakTimeFrames));
                            relevantPreviousBreaks = allForcedBreaks;
                        } else {
                            informativeBreaks.AddRange(InformativeBreakDto.GenerateInformativeBreaksFromTimeFrames(currentBreakTimeFrames, BreakType.WorkingTimeDependentBreak));
                            totalDurationBreaks += currentBreakTimeFrames.ToTimeFrameEnumeration(false).TotalDuration;
                            allRestBreaks = combiner.Combine(allRestBreaks.Concat(currentBreakTimeFrames));
                            relevantPreviousBreaks = allRestBreaks;
                        }
                    }
                    // A break ending inside the step restarts the count after it; otherwise
                    // counting advances by WorkedHours.
                    startOfIntervalToCheck = GetNextIntervalStepForWorkingTimeDependentBreak(startOfIntervalToCheck, breakDefinition.WorkedHours, relevantPreviousBreaks);
                }

            }
            return new BreakTypeEvaluationDto(totalWorkingDurationBreaks, forcedBreaks, workingTimeSubtractions, totalDurationBreaks, informativeBreaks);
        }

        /// <summary>
        /// The span covers WorkedHours plus the break Duration, so a break placed after the
        /// threshold falls inside it. Example: 08:00 with 6h and 30 minutes gives 08:00–14:30.
        /// </summary>
        private ITimeFrame CalculateTimeFrameToCheckForWorkingTimeDependentBreak(DateTime startOfIntervalToCheck, DefinedWorkingTimeDependentBreakAtWorkingDayDto breakDefinition) {
            return new TimeFrame(startOfIntervalToCheck, startOfIntervalToCheck + breakDefinition.WorkedHours + breakDefinition.Duration, IntervalEdge.Open);
        }

        private TimeSpan CalculateMissingWorkingTimeDependentBreakTime(ITimeFrame timeFrameToCheck, DefinedWorkingTimeDependentBreakAtWorkingDayDto breakDefinition, DefinedRestBreakSettingsDto restBreakSettings, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration previousEvaluatedBreaks) {
            // Returns zero when the span is no longer than WorkedHours, as when the definition's
            // Duration is zero.
            if (timeFrameToCheck.Duration <= breakDefinition.WorkedHours) {
                return TimeSpan.Zero;
            }
            ITimeFrameEnumeration creditedWorkingTimesOfCheckedTimeFrame = creditedWorkingTimes.GetIntersections(timeFrameToCheck);
            ITimeFrameEnumeration previousBreaksToSubtract = previousEvaluatedBreaks.GetIntersections(timeFrameToCheck);

            // When all breaks count, worked time is credited time minus every previous break in
            // the span, and every such break reduces the missing amount.
            if (restBreakSettings.IsConsideringAllBreaks) {
                bool isWorkingTimeExceeded = new TimeFrameSubtractor().SubtractTimeFrames(creditedWorkingTimesOfCheckedTimeFrame, previousBreaksToSubtract, true).TotalDuration > breakDefinition.WorkedHours;
                if (isWorkingTimeExceeded) {
                    // Example: span 08:00–14:30 fully credited with a 10-minute break inside
                    // leaves 6h20m worked, which is over 6h, so 30 − 10 = 20 minutes are missing.
                    TimeSpan missingBreakTime = breakDefinition.Duration - previousBreaksToSubtract.TotalDuration;
                    if (missingBreakTime > TimeSpan.Zero) {
                        return missingBreakTime;
                    }
                }
            } else {
                // When only restful breaks count, breaks shorter than MinimumDuration are merged
                // back into working time, and only breaks that meet the minimum reduce the missing
                // amount. Example: credited 08:00–10:00 and 10:10–14:30 with a 10-minute break
                // below a 15-minute minimum counts 6.5h worked, so the full 30 minutes are
                // missing.
                ITimeFrameEnumeration combineOfPrevious = new TimeFrameCombiner().Combine(previousBreaksToSubtract);
                var minimumBreaks = combineOfPrevious.Where(b => b.Duration >= restBreakSettings.MinimumDuration);
                var breaksToIgnore = combineOfPrevious.Where(b => b.Duration < restBreakSettings.MinimumDuration);
                var alreadySubtractBreaks = new TimeFrameCombiner().Combine(creditedWorkingTimesOfCheckedTimeFrame.Concat(breaksToIgnore));

                TimeSpan alreadyApprovedTimeSpan = alreadySubtractBreaks.TotalDuration;
                bool isWorkingTimeExceeded = alreadyApprovedTimeSpan > breakDefinition.WorkedHours;
                if (isWorkingTimeExceeded) {
                    TimeSpan missingBreakTime = breakDefinition.Duration - minimumBreaks.ToTimeFrameEnumeration(false).TotalDuration;
                    if (missingBreakTime > TimeSpan.Zero) {
                        return missingBreakTime;
                    }
                }
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Chooses where to put missingBreakTime. When all breaks count, the last free periods of
        /// the span right after the threshold are used. When only restful breaks count, the first
        /// free periods after WorkedHours of counted work are used. Previous breaks are removed
        /// from the credited time in both cases.
        /// </summary>
        private IEnumerable<ITimeFrame> CalculateWorkingTimeDependentForcedBreakTimeFrames(ITimeFrameEnumeration creditedWorkingTimes, DefinedRestBreakSettingsDto definedRestBreakSettings, DefinedWorkingTimeDependentBreakAtWorkingDayDto breakDefinition, ITimeFrameEnumeration relevantPreviousBreaks, DateTime startOfIntervalToCheck, TimeSpan missingBreakTime) {
            IEnumerable<ITimeFrame> currentBreakTimeFrames;
            if (definedRestBreakSettings.IsConsideringAllBreaks) {
                ITimeFrame txCheckedTimeFrame = CalculateMaxTimeFrameForWorkingDayDependentForcedBreaksIfConsideringAllBreaks(startOfIntervalToCheck, breakDefinition);
                ITimeFrameEnumeration creditedWorkingTimesToCheckedTimeFrame = creditedWorkingTimes.GetIntersections(txCheckedTimeFrame);
                currentBreakTimeFrames = new TimeFrameSubtractor().SubtractTimeFrames(creditedWorkingTimesToCheckedTimeFrame, relevantPreviousBreaks, true).GetLastTimePeriods(missingBreakTime);
            } else {
                ITimeFrame txCheckedTimeFrame = CalculateMaxTimeFrameForWorkingTimeDependentForcedBreakIfOnlyConsideringRestfulBreaks(startOfIntervalToCheck, breakDefinition, definedRestBreakSettings, creditedWorkingTimes, relevantPreviousBreaks);
                ITimeFrameEnumeration creditedWorkingTimesIntersection = creditedWorkingTimes.GetIntersections(txCheckedTimeFrame);
                currentBreakTimeFrames = new TimeFrameSubtractor().SubtractTimeFrames(creditedWorkingTimesIntersection, relevantPreviousBreaks, true).GetFirstTimePeriods(missingBreakTime);
            }
            return currentBreakTimeFrames;
        }

        /// <summary>
        /// The span starts exactly WorkedHours after the checked start and lasts Duration. Example:
        /// 08:00 plus 6h gives 14:00–14:30.
        /// </summary>
        private static ITimeFrame CalculateMaxTimeFrameForWorkingDayDependentForcedBreaksIfConsideringAllBreaks(DateTime startOfIntervalToCheck, DefinedWorkingTimeDependentBreakAtWorkingDayDto breakDefinition) {
            var intervalStart = startOfIntervalToCheck + breakDefinition.WorkedHours;
            return new TimeFrame(intervalStart, intervalStart + breakDefinition.Duration, IntervalEdge.Open);
        }

        /// <summary>
        /// The open-ended span begins where the first WorkedHours of counted work end after
        /// startOfIntervalToCheck. Counted work here is credited time plus short breaks, minus
        /// breaks that meet the minimum.
        /// </summary>
        private static ITimeFrame CalculateMaxTimeFrameForWorkingTimeDependentForcedBreakIfOnlyConsideringRestfulBreaks(DateTime startOfIntervalToCheck, DefinedWorkingTimeDependentBreakAtWorkingDayDto breakDefinition, DefinedRestBreakSettingsDto restBreakSettings, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration previousEvaluatedBreaks) {
            var checkedTimeFrame = new TimeFrame(startOfIntervalToCheck, DateTime.MaxValue, IntervalEdge.Open);
            ITimeFrameEnumeration creditedWorkingTimesOfBreakDefinition = creditedWorkingTimes.GetIntersections(checkedTimeFrame);
            ITimeFrameEnumeration previousBreaksForSubtraction = previousEvaluatedBreaks.GetIntersections(checkedTimeFrame);

            var combiner = new TimeFrameCombiner();
            var combinedPreviousBreaks = combiner.Combine(previousBreaksForSubtraction);
            var minimumBreaks = combinedPreviousBreaks.Where(b => b.Duration >= restBreakSettings.MinimumDuration);
            var breaksToIgnore = combinedPreviousBreaks.Where(b => b.Duration < restBreakSettings.MinimumDuration);
            var alreadySubtractBreaks = combiner.Combine(new TimeFrameSubtractor().SubtractTimeFrames(creditedWorkingTimesOfBreakDefinition.Concat(breaksToIgnore), minimumBreaks, true));
            // If the first WorkedHours of counted work yield a final period, its end is where the
            // break may start. Otherwise TimeFrame.Never is returned as the span.
            bool isTimeToInsertWorkingDependentForcedBreak = alreadySubtractBreaks.GetFirstTimePeriods(breakDefinition.WorkedHours).LastOrDefault() != null;
            if (isTimeToInsertWorkingDependentForcedBreak) {
                return new TimeFrame(alreadySubtractBreaks.GetFirstTimePeriods(breakDefinition.WorkedHours).LastOrDefault().EndInterval, DateTime.MaxValue, IntervalEdge.Open);
            }
            return TimeFrame.Never;
        }

        /// <summary>
        /// Chooses the start of the next check. Among the previous breaks ending strictly inside
        /// the step, the earliest end wins; otherwise the step ends after WorkedHours. Example:
        /// start 08:00 with 6h and a break 11:00–11:30 gives 11:30; with no such break, it gives
        /// 14:00.
        /// </summary>
        private DateTime GetNextIntervalStepForWorkingTimeDependentBreak(DateTime lastStart, TimeSpan workedHoursOfBreakDefinition, IEnumerable<ITimeFrame> allPreviousBreaks) {
            var endOfBreakDefinition = lastStart + workedHoursOfBreakDefinition;
            var timeFrameOfNextStart = new TimeFrame(lastStart, endOfBreakDefinition, IntervalEdge.Open);
            var possibleBreaks = allPreviousBreaks.Where(x => timeFrameOfNextStart.HasInside(x.End)).OrderBy(x => x.EndInterval);
            if (possibleBreaks.Any()) {
                return possibleBreaks.First().EndInterval;
            }
            return endOfBreakDefinition;
        }
        #endregion

        #region BreakTypeEvaluation for WorkingDayBreaks
        /// <summary>
        /// Works only with durations and produces no time frames. The required break grows with
        /// totalTime above the highest threshold that has been passed. Forced and non-forced
        /// definitions are evaluated separately.
        /// </summary>
        public BreakTypeEvaluationDto CalculateWorkingDayBreaks(IEnumerable<DefinedWorkingDayBreakAtWorkingDayDto> definedWorkingDayBreaks, TimeSpan totalTime, ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakForSubtractionDto> previousEvaluatedBreaks, DefinedRestBreakSettingsDto definedRestBreakSettings) {
            CheckUtils.EnsureNotNull(definedWorkingDayBreaks, bookedBreaks, previousEvaluatedBreaks, definedRestBreakSettings);
            if (definedWorkingDayBreaks.Empty()) {
                return new BreakTypeEvaluationDto();
            }
            var totalDurationOfBreaks = System.TimeSpan.Zero;
            var totalDurationOfInformativeBreaks = System.TimeSpan.Zero;

            // Forced definitions go first, then non-forced, each against its own set of relevant
            // previous breaks.
            foreach (var isForced in new[] { true, false }) {
                var sortedBreaks = definedWorkingDayBreaks.Where(x => x.IsForced == isForced).OrderBy(x => x.WorkedHours).ToList();
                if (!sortedBreaks.Empty()) {
                    ITimeFrameEnumeration previousRelevantBreaks = GetRelevantPreviousBreaks(bookedBreaks, previousEvaluatedBreaks, isForced);
                    ITimeFrameEnumeration previousMinimumBreaks = previousRelevantBreaks;
                    if (!definedRestBreakSettings.IsConsideringAllBreaks) {
                        previousMinimumBreaks = previousMinimumBreaks.Where(x => x.Duration >= definedRestBreakSettings.MinimumDuration).ToTimeFrameEnumeration(false);
                    }
                    var previousMinimumBreakDuration = previousMinimumBreaks.TotalDuration;
                    // Every relevant previous break is added back to totalTime, but only breaks
                    // that meet the minimum (unless all count) are deducted from the requirement
                    // below.
                    TimeSpan totalTimeWithAllBreaks = totalTime + previousRelevantBreaks.TotalDuration;
                    // The highest definition that is fully earned, meaning the time beyond its
                    // threshold exceeds its Duration. Its Duration is always granted.
                    var lastBreakThatMatchToMuchWorkingTime = sortedBreaks.LastOrDefault(x => totalTimeWithAllBreaks - x.WorkedHours > x.Duration);
                    // The highest definition whose threshold is exceeded at all. The excess over
                    // it is added, and the sum is capped at its Duration.
                    var lastAdvantageousBreak = sortedBreaks.LastOrDefault(x => totalTimeWithAllBreaks - x.WorkedHours > TimeSpan.Zero);
                    TimeSpan expectedBreakTime = lastBreakThatMatchToMuchWorkingTime?.Duration ?? TimeSpan.Zero;
                    if (lastAdvantageousBreak != null) {
                        // Example: definitions 6h/30m and 9h/45m with 9h10m in total. 6h is fully
                        // earned, giving 30m, and 9h is exceeded by 10m. That gives 40m, below the
                        // 45m cap. At 6h10m the requirement is only 10m.
                        expectedBreakTime += totalTimeWithAllBreaks - lastAdvantageousBreak.WorkedHours;
                        expectedBreakTime = expectedBreakTime.Min(lastAdvantageousBreak.Duration);
                    }
                    if (expectedBreakTime - previousMinimumBreakDuration > TimeSpan.Zero) {
                        // The break may not exceed the time beyond the lowest threshold in
                        // totalTime, and it is never negative. sortedBreaks is non-empty at this
                        // point, so First is safe.
                        var timeBonusThatCanBeSubtracted = TimeSpanUtils.Max(TimeSpan.Zero, totalTime - sortedBreaks.First().WorkedHours);
                        var currentBreakDuration = (expectedBreakTime - previousMinimumBreakDuration).Min(timeBonusThatCanBeSubtracted);
                        if (isForced) {
                            // Assigned rather than added, because each forced flag is evaluated
                            // once.
                            totalDurationOfBreaks = currentBreakDuration;
                        } else {
                            totalDurationOfInformativeBreaks = currentBreakDuration;
                        }
                    }
                }
            }

            return new BreakTypeEvaluationDto(totalDurationOfBreaks, Enumerable.Empty<ForcedBreakDto>(), Enumerable.Empty<WorkingTimeSubtractionDto>(), totalDurationOfInformativeBreaks, Enumerable.Empty<InformativeBreakDto>());
        }
        #endregion

        public TimeSpan CalculateTotalBreaksTime(TimeSpan totalBookedBreaksTime, TimeSpan totalBreaksTimeCorrection) {
            return totalBookedBreaksTime + totalBreaksTimeCorrection;
        }

        /// <summary>
        /// Removes only the forced break frames from the credited working times; working-time
        /// subtractions and informative breaks are not applied here.
        /// </summary>
        public ITimeFrameEnumeration ConsiderBreaksInCreditedWorkingTimes(ITimeFrameEnumeration creditedWorkingTimes, IEnumerable<ForcedBreakDto> forcedBreaks) {
            CheckUtils.EnsureNotNull(creditedWorkingTimes, forcedBreaks);
            var timeFrameSubtractor = new TimeFrameSubtractor();
            IEnumerable<ITimeFrame> removeBreaks = forcedBreaks.Select(x => x.ToTimeFrame());
            return timeFrameSubtractor.SubtractTimeFrames(creditedWorkingTimes, removeBreaks, true);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Booked breaks always count. Evaluated breaks all count for forced definitions, but only
        /// fixed breaks count for non-forced ones.
        /// </summary>
        private ITimeFrameEnumeration GetRelevantPreviousBreaks(ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakDto> previousEvaluatedBreaks, Boolean isBreakDefinitionForced) {
            CheckUtils.EnsureNotNull(bookedBreaks, previousEvaluatedBreaks);
            var relevantPreviousBreaks = new List<ITimeFrame>(bookedBreaks.Count() + previousEvaluatedBreaks.Count());
            relevantPreviousBreaks.AddRange(bookedBreaks);

            IEnumerable<EvaluatedBreakDto> forcedBreaks;
            if (isBreakDefinitionForced) {
                forcedBreaks = previousEvaluatedBreaks;
            } else {
                forcedBreaks = previousEvaluatedBreaks.Where(forcedBreak => forcedBreak.BreakType == BreakType.FixedBreak);
            }
            relevantPreviousBreaks.AddRange(forcedBreaks.Select(forcedBreak => forcedBreak.TimeFrame));

            return relevantPreviousBreaks.ToTimeFrameEnumeration(false);

        }
        #endregion
    }

}
