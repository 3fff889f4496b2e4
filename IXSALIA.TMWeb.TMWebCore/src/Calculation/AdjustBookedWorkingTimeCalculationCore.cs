/*
 * Computes automatic booking corrections for booked working time frames and records them on time
 * booking pairs. The public entry point runs up to three stages in a fixed order: offset, working
 * time period and raster. A stage runs only when its settings are present. Each stage builds a
 * list of BookedWorkingTimeAdjustmentDto entries for every valid pair and hands it to one shared
 * helper. The helper appends the entries to the pair's earlier adjustments, renumbers them and
 * stores the After of the last entry as the resulting frame. The class keeps no fields, so all
 * state lives in the pairs it mutates.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCore.Util;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.BookingAdjustment;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    /// <summary>
    /// Calculation class that contains methods that focus on the calculation of the time adjustments that have to be made, due to settings in the related contracts.
    /// For example, auto booking corrections.
    /// </summary>
    public class AdjustBookedWorkingTimeCalculationCore : IAdjustBookedWorkingTimeCalculationCore
    {
        /// <summary>
        /// Holds no state, so one instance can serve any number of calculations; every method works
        /// only on its arguments and the pairs it is given.
        /// </summary>
        public AdjustBookedWorkingTimeCalculationCore()
        {
        }

        /// <inheritdoc />
        public void CalculateAdjustmentsForTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingPairDtoT> timeBookingPairs, AdjustedBookedWorkingTimeCalculationBaseDto calculationBase)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto
        {
            CheckUtils.EnsureNotNull(timeBookingPairs, calculationBase);

            // With no pairs, or with no correction settings at all, nothing is written, and each
            // pair keeps whatever AdjustedBookedWorkingTime overview it already had.
            if (timeBookingPairs.Empty() || calculationBase.AutoBookingCorrectionSettings == null) {
                return;
            }

            // The stage order matters because each stage appends to the adjustments stored by the
            // stages before it. The later stages start from AdjustedToTimeFrame, while the offset
            // stage starts from the unadjusted ToTimeFrame.
            OffsetAutoBookingCorrectionSettingsDto offsetSettings = calculationBase.AutoBookingCorrectionSettings.ViaOffset;
            if (offsetSettings != null) {
                CalculateAdjustmentForOffsetSettingsOfTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(timeBookingPairs, calculationBase, offsetSettings);
            }

            // Runs after the offset stage, so its adjustments are numbered after any offset
            // adjustments of the same pair.
            WorkingTimePeriodAutoBookingCorrectionSettingsDto workingTimePeriodSettings = calculationBase.AutoBookingCorrectionSettings.ViaWorkingTimePeriod;
            if (workingTimePeriodSettings != null) {
                CalculateAdjustmentForWorkingTimePeriodSettingsOfTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(timeBookingPairs, calculationBase, workingTimePeriodSettings);
            }

            // Runs last and walks the pairs in time order, so it can see the frames the earlier
            // stages produced for each pair.
            RasterAutoBookingCorrectionSettingsDto rasterSettings = calculationBase.AutoBookingCorrectionSettings.ViaRaster;
            if (rasterSettings != null) {
                CalculateAdjustmentForRasterSettingsOfTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(timeBookingPairs, calculationBase, rasterSettings);
            }
        }

        /// <summary>
        /// Applies the offset settings pair by pair against the unadjusted frame of each pair;
        /// invalid pairs are skipped and get no adjustments from this stage.
        /// </summary>
        private void CalculateAdjustmentForOffsetSettingsOfTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingPairDtoT> timeBookingPairs, AdjustedBookedWorkingTimeCalculationBaseDto calculationBase, OffsetAutoBookingCorrectionSettingsDto offsetSettings)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto
        {
            CheckUtils.EnsureNotNull(timeBookingPairs, calculationBase, offsetSettings);

            foreach (TimeBookingPairDtoT timeBookingPair in timeBookingPairs) {
                if (timeBookingPair.IsValid) {
                    // Passes the day-wide frame enumeration, the raw bookings and the validity
                    // period, because the offset windows are measured from the first start and
                    // last end of the whole day, not from this pair's own edges.
                    IEnumerable<BookedWorkingTimeAdjustmentDto> newBookedWorkingTimeAdjustments = this.CalculateAdjustmentForOffsetSettings(timeBookingPair.ToTimeFrame(), calculationBase.AllBookedWorkingTimes, offsetSettings, calculationBase.TimeBookings, calculationBase.ValidityTimePeriod, calculationBase.ChronologicalStateOfWorkingDay);

                    CalculateAdjustedBookedWorkingTimeResultOfTimeBookingPair<TimeBookingPairDtoT, TimeBookingDtoT>(timeBookingPair, newBookedWorkingTimeAdjustments);
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<BookedWorkingTimeAdjustmentDto> CalculateAdjustmentForOffsetSettings(ITimeFrame bookedWorkingTime, ITimeFrameEnumeration originalBookedWorkingTimes, OffsetAutoBookingCorrectionSettingsDto offsetSettings, IEnumerable<CalculationTimeBookingDto> timeBookings, ITimeFrame validityTimePeriod, WorkingDayChronologicalStateType chronologicalStateOfWorkingDay)
        {
            // offsetSettings is not in the null check on purpose: a null value is handled below by
            // returning an empty sequence.
            CheckUtils.EnsureNotNull(bookedWorkingTime, timeBookings, validityTimePeriod);

            if (offsetSettings == null) {
                return Enumerable.Empty<BookedWorkingTimeAdjustmentDto>();
            }

            (CalculationTimeBookingDto startTimeBooking, CalculationTimeBookingDto endTimeBooking) = GetTimeBookingsOfTimeFrame(bookedWorkingTime, timeBookings);

            // adjustedBookedWorkingTime is the running result. Each accepted step replaces it, and
            // the next step's Before is taken from it, which chains the entries.
            ITimeFrame adjustedBookedWorkingTime = bookedWorkingTime;
            IList<BookedWorkingTimeAdjustmentDto> allAdjustedBookedWorkingTimeAdjustmentsForSettings = new List<BookedWorkingTimeAdjustmentDto>();
            // The online and terminal origin sets share no value, so a given start or end booking
            // can match at most one of the two iterations. The start and end bookings may still
            // come from different groups.
            foreach ((OffsetAutoBookingCorrectionSettingsForBookingOriginDto correctionSettingsForBookingOrigin, IEnumerable<BookingOriginType> bookingOriginTypes) in new[] {
                (offsetSettings.OnlineBookings, this.GetBookingOriginTypesForOnlineBookings()),
                (offsetSettings.TerminalBookings, this.GetBookingOriginTypesForTerminalBookings())
            }) {
                if (correctionSettingsForBookingOrigin != null) {
                    // A missing or zero StartOffset means no start correction for this origin
                    // group.
                    if (correctionSettingsForBookingOrigin.StartOffset.HasValue) {
                        if (correctionSettingsForBookingOrigin.StartOffset.Value != TimeSpan.Zero && bookingOriginTypes.Contains(startTimeBooking.Origin)) {
                            // The supplemented check looks at the earliest booking of all
                            // timeBookings by CalculationTimestamp, not at this pair's start
                            // booking. An empty timeBookings would make First throw.
                            if (!timeBookings.OrderBy(t => t.CalculationTimestamp).First().IsSupplemented) {
                                TimeSpan startOffset = correctionSettingsForBookingOrigin.StartOffset.Value;

                                // A positive start offset cuts working time away after the day's
                                // first start; a negative one extends the first pair backwards.
                                if (startOffset > TimeSpan.Zero) {
                                    ITimeFrame originalAdjustedBookedWorkingTime = new TimeFrame(adjustedBookedWorkingTime);
                                    // Builds an edge-open window from the day's first start to
                                    // that start plus the offset and intersects it with the
                                    // current frame. Example: the day starts at 08:00 and the
                                    // offset is 10 minutes, so the window is 08:00–08:10. A pair
                                    // 08:00–12:00 intersects it in 08:00–08:10.
                                    ITimeFrameEnumeration alterationOfOriginalPeriodByOffsetMinusIntersectionOfItsRepresentantAndBookedWorkingTime = new TimeFrame(originalBookedWorkingTimes.StartInterval, originalBookedWorkingTimes.StartInterval + startOffset, IntervalEdge.Open).ToTimeFrameEnumeration().GetIntersections(adjustedBookedWorkingTime);
                                    if (alterationOfOriginalPeriodByOffsetMinusIntersectionOfItsRepresentantAndBookedWorkingTime.Any()) {
                                        ITimeFrame intersectionWithOriginalBookedWorkingTimeAndOffsetMinusIntersectionOfItsRepresentant = alterationOfOriginalPeriodByOffsetMinusIntersectionOfItsRepresentantAndBookedWorkingTime.Single();
                                        ITimeFrame adjustedBookedWorkingTimeAfterAdjustment;
                                        // Subtracting the intersection leaves the part of the
                                        // frame after the window. In the example this gives
                                        // 08:10–12:00, and Correction becomes -10 minutes.
                                        if (new TimeFrameSubtractor().SubtractTimeFrames(adjustedBookedWorkingTime.ToEnumerable(), intersectionWithOriginalBookedWorkingTimeAndOffsetMinusIntersectionOfItsRepresentant.ToEnumerable(), true).Any()) {
                                            adjustedBookedWorkingTimeAfterAdjustment = new TimeFrameSubtractor().SubtractTimeFrames(adjustedBookedWorkingTime.ToEnumerable(), intersectionWithOriginalBookedWorkingTimeAndOffsetMinusIntersectionOfItsRepresentant.ToEnumerable(), true).Single();
                                        }
                                        else {
                                            // When the window swallows the whole frame, the frame
                                            // collapses to zero length at its original end.
                                            // Example: a pair 08:02–08:06 ends as 08:06–08:06 with
                                            // a correction of -4 minutes.
                                            adjustedBookedWorkingTimeAfterAdjustment = new TimeFrame(originalAdjustedBookedWorkingTime.EndInterval, originalAdjustedBookedWorkingTime.EndInterval);
                                        }

                                        allAdjustedBookedWorkingTimeAdjustmentsForSettings.Add(new BookedWorkingTimeAdjustmentDto {
                                            Before = originalAdjustedBookedWorkingTime,
                                            After = adjustedBookedWorkingTimeAfterAdjustment,
                                            Adjusted = intersectionWithOriginalBookedWorkingTimeAndOffsetMinusIntersectionOfItsRepresentant,
                                            Correction = adjustedBookedWorkingTimeAfterAdjustment.Duration - originalAdjustedBookedWorkingTime.Duration,
                                            ReasonOfAdjustment = AdjustmentReasonType.OffsetAutoBookingCorrection
                                        });

                                        // Later steps, including the end offset below, work from
                                        // the shortened frame.
                                        adjustedBookedWorkingTime = adjustedBookedWorkingTimeAfterAdjustment;
                                    }
                                }
                                else if (adjustedBookedWorkingTime.StartInterval == originalBookedWorkingTimes.StartInterval) {
                                    // Reached only for a negative offset, and only when the
                                    // current frame still begins at the day's first start. Pairs
                                    // that start later in the day are never extended.
                                    ITimeFrame originalAdjustedBookedWorkingTime = new TimeFrame(adjustedBookedWorkingTime);
                                    // The new start is the earlier start plus the negative offset,
                                    // but never before the validity period start. Example: a start
                                    // of 08:00, an offset of -15 minutes and a validity start of
                                    // 07:50 give 07:50.
                                    ITimeFrame beneathOrEqualValidityTimePeriodAlteredPeriodOfAdjustedBookedWorkingTime = new TimeFrame(DateTimeUtils.Max(adjustedBookedWorkingTime.StartInterval + startOffset, validityTimePeriod.StartInterval), adjustedBookedWorkingTime.EndInterval);
                                    ITimeFrame adjustedBookedWorkingTimeAfterAdjustment = new TimeFrame(beneathOrEqualValidityTimePeriodAlteredPeriodOfAdjustedBookedWorkingTime.StartInterval, originalAdjustedBookedWorkingTime.StartInterval);
                                    // Adjusted spans the gained time from the new start to the old
                                    // start; 07:50–08:00 in the example, so Correction is +10
                                    // minutes. No entry is added when nothing is gained.
                                    if (adjustedBookedWorkingTimeAfterAdjustment.Duration > TimeSpan.Zero) {
                                        allAdjustedBookedWorkingTimeAdjustmentsForSettings.Add(new BookedWorkingTimeAdjustmentDto {
                                            Before = originalAdjustedBookedWorkingTime,
                                            After = beneathOrEqualValidityTimePeriodAlteredPeriodOfAdjustedBookedWorkingTime,
                                            Adjusted = adjustedBookedWorkingTimeAfterAdjustment,
                                            Correction = beneathOrEqualValidityTimePeriodAlteredPeriodOfAdjustedBookedWorkingTime.Duration - originalAdjustedBookedWorkingTime.Duration,
                                            ReasonOfAdjustment = AdjustmentReasonType.OffsetAutoBookingCorrection
                                        });

                                        adjustedBookedWorkingTime = beneathOrEqualValidityTimePeriodAlteredPeriodOfAdjustedBookedWorkingTime;
                                    }
                                }
                            }
                        }
                    }

                    // End offsets are applied only to working days that are already past.
                    if (chronologicalStateOfWorkingDay == WorkingDayChronologicalStateType.PastWorkingDay) {
                        if (correctionSettingsForBookingOrigin.EndOffset.HasValue) {
                            if (correctionSettingsForBookingOrigin.EndOffset.Value != TimeSpan.Zero && bookingOriginTypes.Contains(endTimeBooking.Origin)) {
                                // As with the start, this checks the latest of all bookings by
                                // CalculationTimestamp, not the pair's own end booking.
                                if (!timeBookings.OrderBy(t => t.CalculationTimestamp).Last().IsSupplemented) {
                                    TimeSpan endOffset = correctionSettingsForBookingOrigin.EndOffset.Value;
                                    if (endOffset > TimeSpan.Zero) {
                                        // A positive end offset extends only the frame that still
                                        // ends at the day's last end.
                                        if (adjustedBookedWorkingTime.EndInterval == originalBookedWorkingTimes.EndInterval) {
                                            ITimeFrame originalAdjustedBookedCalculationTimeFrame = new TimeFrame(adjustedBookedWorkingTime);
                                            // The end moves later by the offset but not past the
                                            // validity period end. Example: an end of 17:00 with
                                            // +10 minutes and a validity end of 17:05 gives 17:05,
                                            // a correction of +5 minutes.
                                            DateTime adjustedBookedWorkingTimeEndIntervalAfterAdjustment = DateTimeUtils.Min(originalAdjustedBookedCalculationTimeFrame.EndInterval + endOffset, validityTimePeriod.EndInterval);
                                            ITimeFrame adjustedBookedWorkingTimeAfterAdjustment = new TimeFrame(originalAdjustedBookedCalculationTimeFrame.StartInterval, adjustedBookedWorkingTimeEndIntervalAfterAdjustment);
                                            ITimeFrame adjusted = new TimeFrame(originalAdjustedBookedCalculationTimeFrame.EndInterval, adjustedBookedWorkingTimeAfterAdjustment.EndInterval);
                                            // A zero-length gain, for example when the end already
                                            // sits on the validity end, adds no entry.
                                            if (adjusted.Duration > TimeSpan.Zero) {
                                                allAdjustedBookedWorkingTimeAdjustmentsForSettings.Add(new BookedWorkingTimeAdjustmentDto {
                                                    Before = originalAdjustedBookedCalculationTimeFrame,
                                                    After = adjustedBookedWorkingTimeAfterAdjustment,
                                                    Adjusted = adjusted,
                                                    Correction = adjustedBookedWorkingTimeAfterAdjustment.Duration - originalAdjustedBookedCalculationTimeFrame.Duration,
                                                    ReasonOfAdjustment = AdjustmentReasonType.OffsetAutoBookingCorrection
                                                });

                                                adjustedBookedWorkingTime = adjustedBookedWorkingTimeAfterAdjustment;
                                            }
                                        }
                                    }
                                    else {
                                        // A negative end offset trims time before the day's last
                                        // end, mirroring the positive start offset.
                                        ITimeFrame originalAdjustedBookedWorkingTime = new TimeFrame(adjustedBookedWorkingTime);
                                        // The window runs from the day's last end plus the
                                        // negative offset up to that end. Example: an end of 17:00
                                        // with -10 minutes gives 16:50–17:00, so a pair
                                        // 13:00–17:00 becomes 13:00–16:50.
                                        ITimeFrameEnumeration omittedLaterAlterationOfAdjustedBookedWorkingTimePeriodByEndOffsetMinusIntersectionWithAdjustedBookedWorkingTimePeriod = new TimeFrame(originalBookedWorkingTimes.EndInterval + endOffset, originalBookedWorkingTimes.EndInterval, IntervalEdge.Open).ToTimeFrameEnumeration().GetIntersections(adjustedBookedWorkingTime);
                                        if (omittedLaterAlterationOfAdjustedBookedWorkingTimePeriodByEndOffsetMinusIntersectionWithAdjustedBookedWorkingTimePeriod.Any()) {
                                            ITimeFrame correspondingToAdjustment = omittedLaterAlterationOfAdjustedBookedWorkingTimePeriodByEndOffsetMinusIntersectionWithAdjustedBookedWorkingTimePeriod.Single();
                                            ITimeFrame adjustedBookedWorkingTimeAfterAdjustment;
                                            if (new TimeFrameSubtractor().SubtractTimeFrames(adjustedBookedWorkingTime.ToEnumerable(), correspondingToAdjustment.ToEnumerable(), true).Any()) {
                                                adjustedBookedWorkingTimeAfterAdjustment = new TimeFrameSubtractor().SubtractTimeFrames(adjustedBookedWorkingTime.ToEnumerable(), correspondingToAdjustment.ToEnumerable(), true).Single();
                                            }
                                            else {
                                                // If the window covers the whole frame, it collapses
                                                // to zero length at its original start rather than
                                                // at its end.
                                                adjustedBookedWorkingTimeAfterAdjustment = new TimeFrame(originalAdjustedBookedWorkingTime.StartInterval, originalAdjustedBookedWorkingTime.StartInterval);
                                            }

                                            allAdjustedBookedWorkingTimeAdjustmentsForSettings.Add(new BookedWorkingTimeAdjustmentDto {
                                                Before = originalAdjustedBookedWorkingTime,
                                                After = adjustedBookedWorkingTimeAfterAdjustment,
                                                Adjusted = correspondingToAdjustment,
                                                Correction = adjustedBookedWorkingTimeAfterAdjustment.Duration - originalAdjustedBookedWorkingTime.Duration,
                                                ReasonOfAdjustment = AdjustmentReasonType.OffsetAutoBookingCorrection
                                            });

                                            adjustedBookedWorkingTime = adjustedBookedWorkingTimeAfterAdjustment;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The list may hold zero to four entries: a start and an end change from whichever
            // origin groups matched.
            return allAdjustedBookedWorkingTimeAdjustmentsForSettings;
        }

        /// <summary>
        /// Finds the bookings whose CalculationTimestamp exactly equals the frame's start and end.
        /// Any shift of the frame edges away from the booking timestamps makes it throw, so it must
        /// be given the unadjusted frame.
        /// </summary>
        private (CalculationTimeBookingDto startTimeBooking, CalculationTimeBookingDto endTimeBooking) GetTimeBookingsOfTimeFrame(ITimeFrame timeFrame, IEnumerable<CalculationTimeBookingDto> timeBookings)
        {
            CheckUtils.EnsureNotNull(timeFrame, timeBookings);

            // When several bookings share the start timestamp, the first one in enumeration order
            // is used.
            CalculationTimeBookingDto startTimeBooking = timeBookings.FirstOrDefault(timeBooking => timeBooking.CalculationTimestamp == timeFrame.StartInterval);
            if (startTimeBooking is null) {
                throw new InvalidOperationException("cannot find start of time frame in time booking enumeration");
            }

            CalculationTimeBookingDto endTimeBooking = timeBookings.FirstOrDefault(timeBooking => timeBooking.CalculationTimestamp == timeFrame.EndInterval);
            if (endTimeBooking is null) {
                throw new InvalidOperationException("cannot find end of time frame in time booking enumeration");
            }

            return (startTimeBooking, endTimeBooking);
        }

        /// <summary>
        /// Only OnlineWebBooking counts as online for the offset settings.
        /// </summary>
        private IEnumerable<BookingOriginType> GetBookingOriginTypesForOnlineBookings()
        {
            return new[] { BookingOriginType.OnlineWebBooking };
        }

        /// <summary>
        /// Bookings of origin Unknown are grouped with Plus6 under the terminal settings.
        /// </summary>
        private IEnumerable<BookingOriginType> GetBookingOriginTypesForTerminalBookings()
        {
            return new[] { BookingOriginType.Unknown, BookingOriginType.Plus6 };
        }

        /// <summary>
        /// Applies the working time period settings to each valid pair, starting from its adjusted
        /// frame, so offset corrections already stored on the pair are built upon.
        /// </summary>
        private void CalculateAdjustmentForWorkingTimePeriodSettingsOfTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingPairDtoT> timeBookingPairs, AdjustedBookedWorkingTimeCalculationBaseDto calculationBase, WorkingTimePeriodAutoBookingCorrectionSettingsDto workingTimePeriodSettings)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto
        {
            CheckUtils.EnsureNotNull(timeBookingPairs, calculationBase, workingTimePeriodSettings);

            foreach (TimeBookingPairDtoT adjustedTimeBookingPair in timeBookingPairs) {
                if (adjustedTimeBookingPair.IsValid) {
                    // Rebuilt for every pair, after earlier pairs in this loop have stored their
                    // results; it provides the day's first start and last end for the edge checks
                    // below.
                    ITimeFrameEnumeration allBookedWorkingTimes = timeBookingPairs.Where(t => t.IsValid).Select(t => t.AdjustedToTimeFrame()).ToTimeFrameEnumeration(true);

                    IEnumerable<BookedWorkingTimeAdjustmentDto> newBookedWorkingTimeAdjustments = this.CalculateAdjustmentForWorkingTimePeriodSettings(adjustedTimeBookingPair.AdjustedToTimeFrame(), allBookedWorkingTimes, workingTimePeriodSettings, calculationBase.BookingTimePeriods, calculationBase.CoreTimePeriods, calculationBase.ChronologicalStateOfWorkingDay);

                    CalculateAdjustedBookedWorkingTimeResultOfTimeBookingPair<TimeBookingPairDtoT, TimeBookingDtoT>(adjustedTimeBookingPair, newBookedWorkingTimeAdjustments);
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<BookedWorkingTimeAdjustmentDto> CalculateAdjustmentForWorkingTimePeriodSettings(ITimeFrame bookedWorkingTime, ITimeFrameEnumeration allBookedWorkingTimes, WorkingTimePeriodAutoBookingCorrectionSettingsDto workingTimePeriodSettings, ITimeFrameEnumeration bookingTimePeriods, ITimeFrameEnumeration coreTimePeriods, WorkingDayChronologicalStateType chronologicalStateOfWorkingDay)
        {
            // workingTimePeriodSettings is checked separately; null returns an empty sequence
            // instead of throwing.
            CheckUtils.EnsureNotNull(bookedWorkingTime, bookingTimePeriods, coreTimePeriods);

            if (workingTimePeriodSettings is null) {
                return Enumerable.Empty<BookedWorkingTimeAdjustmentDto>();
            }

            IList<BookedWorkingTimeAdjustmentDto> allAdjustedBookedWorkingTimeAdjustmentsForSettings = new List<BookedWorkingTimeAdjustmentDto>();

            ITimeFrame adjustedBookedWorkingTime = bookedWorkingTime;

            if (workingTimePeriodSettings.Start != null) {
                // Only the frame that begins at the day's first start may have its start snapped
                // to a period; starts after breaks are left alone.
                if (bookedWorkingTime.StartInterval == allBookedWorkingTimes.StartInterval) {
                    // The Start settings choose whether booking time periods or core time periods
                    // are the targets.
                    var relevantWorkingTimePeriods = this.GetRelevantWorkingTimePeriods(workingTimePeriodSettings.Start, bookingTimePeriods, coreTimePeriods).ToList();
                    for (var i = 0; i < relevantWorkingTimePeriods.Count; i++) {
                        var workingTimePeriod = relevantWorkingTimePeriods[i];
                        // A start already exactly on a period start needs no entry. The loop goes
                        // on, because another period's window could still contain it.
                        if (bookedWorkingTime.StartInterval == workingTimePeriod.StartInterval) {
                            // adjustment not needed
                            continue;
                        }

                        // Snaps to the first period, in list order, whose tolerance window
                        // contains the booked start. Example: a period starting at 08:00 with
                        // Before 15 and After 10 minutes gives 07:45–08:10. A start at 07:50 moves
                        // to 08:00 (-10 minutes), and a start at 08:05 moves to 08:00 (+5
                        // minutes).
                        if (this.GenerateRelevantTimeFrameForStartAdjustmentOfWorkingTimePeriod(workingTimePeriod, workingTimePeriodSettings.Start).HasInside(bookedWorkingTime.StartInterval)) {
                            // adjust
                            BookedWorkingTimeAdjustmentDto adjustment = this.GenerateStartAdjustmentForWorkingTimePeriodBookingCorrection(adjustedBookedWorkingTime, workingTimePeriod);
                            allAdjustedBookedWorkingTimeAdjustmentsForSettings.Add(adjustment);
                            // The end step below starts from this snapped frame.
                            adjustedBookedWorkingTime = adjustment.After;
                            // At most one start adjustment is made per frame.
                            break;
                        }
                    }
                }
            }

            if (workingTimePeriodSettings.End != null) {
                // end
                if (bookedWorkingTime.EndInterval == allBookedWorkingTimes.EndInterval && chronologicalStateOfWorkingDay == WorkingDayChronologicalStateType.PastWorkingDay) {
                    // The end is snapped only on past working days and only for the frame that
                    // ends at the day's last end; it uses the End settings, which may name a
                    // different period kind.
                    var relevantWorkingTimePeriods = this.GetRelevantWorkingTimePeriods(workingTimePeriodSettings.End, bookingTimePeriods, coreTimePeriods).ToList();
                    for (var i = 0; i < relevantWorkingTimePeriods.Count; i++) {
                        var workingTimePeriod = relevantWorkingTimePeriods[i];
                        // As for the start, an exact match adds nothing but does not end the
                        // search.
                        if (bookedWorkingTime.EndInterval == workingTimePeriod.EndInterval) {
                            // adjustment not needed
                            continue;
                        }

                        // Example: a period ending at 17:00 with Before 10 minutes and no After
                        // gives the window 16:50–17:00. An end at 16:55 moves to 17:00, a gain of
                        // 5 minutes.
                        if (this.GenerateRelevantTimeFrameForEndAdjustmentOfWorkingTimePeriod(workingTimePeriod, workingTimePeriodSettings.End).HasInside(bookedWorkingTime.EndInterval)) {
                            // adjust
                            BookedWorkingTimeAdjustmentDto adjustment = this.GenerateEndAdjustmentForWorkingTimePeriodBookingCorrection(adjustedBookedWorkingTime, workingTimePeriod);
                            allAdjustedBookedWorkingTimeAdjustmentsForSettings.Add(adjustment);
                            // The end is the last step, so the running frame needs no update
                            // before leaving the loop.
                            break;
                        }
                    }
                }
            }

            return allAdjustedBookedWorkingTimeAdjustmentsForSettings;
        }

        /// <summary>
        /// Maps the configured period kind to one of the two given enumerations; any other value
        /// throws NotSupportedException.
        /// </summary>
        private ITimeFrameEnumeration GetRelevantWorkingTimePeriods(WorkingTimePeriodCorrectionSettingsForRelevantBookingDto startOrStopSettings, ITimeFrameEnumeration bookingTimePeriods, ITimeFrameEnumeration coreTimePeriods)
        {
            CheckUtils.EnsureNotNull(bookingTimePeriods, coreTimePeriods, startOrStopSettings);

            WorkingTimePeriodForAutoBookingCorrectionType workingTime = startOrStopSettings.WorkingTimePeriod;
            switch (workingTime) {
                case WorkingTimePeriodForAutoBookingCorrectionType.BookingTimePeriod:
                    return bookingTimePeriods;
                case WorkingTimePeriodForAutoBookingCorrectionType.CoreTimePeriod:
                    return coreTimePeriods;
                default:
                    throw new NotSupportedException($"not implemented for {startOrStopSettings.WorkingTimePeriod}");
            }
        }

        /// <summary>
        /// Builds the tolerance window around a period's start. A missing Before or After
        /// contributes no width on that side, so with both missing the window is just the start
        /// instant.
        /// </summary>
        private ITimeFrame GenerateRelevantTimeFrameForStartAdjustmentOfWorkingTimePeriod(ITimeFrame workingTimePeriod, WorkingTimePeriodCorrectionSettingsForRelevantBookingDto startSettings)
        {
            CheckUtils.EnsureNotNull(workingTimePeriod, startSettings);

            // Before reaches back from the period start and After reaches forward from it; both
            // are measured from the start, not from the end of the period.
            var startOffset = startSettings.Before != null ? workingTimePeriod.StartInterval - startSettings.Before.Value : workingTimePeriod.StartInterval;
            var endOffset = startSettings.After != null ? workingTimePeriod.StartInterval + startSettings.After.Value : workingTimePeriod.StartInterval;

            return new TimeFrame(startOffset, endOffset, IntervalEdge.Closed);
        }

        /// <summary>
        /// Same window as for the start, but centred on the period's end.
        /// </summary>
        private ITimeFrame GenerateRelevantTimeFrameForEndAdjustmentOfWorkingTimePeriod(ITimeFrame workingTimePeriod, WorkingTimePeriodCorrectionSettingsForRelevantBookingDto endSettings)
        {
            CheckUtils.EnsureNotNull(workingTimePeriod, endSettings);

            var startOffset = endSettings.Before != null ? workingTimePeriod.EndInterval - endSettings.Before.Value : workingTimePeriod.EndInterval;
            var endOffset = endSettings.After != null ? workingTimePeriod.EndInterval + endSettings.After.Value : workingTimePeriod.EndInterval;

            return new TimeFrame(startOffset, endOffset, IntervalEdge.Closed);
        }

        /// <summary>
        /// Moves the frame's start to the period start, never past the frame's own end. After is
        /// the corrected frame, and Adjusted is the span between the old and the new start,
        /// whichever way it was moved.
        /// </summary>
        private BookedWorkingTimeAdjustmentDto GenerateStartAdjustmentForWorkingTimePeriodBookingCorrection(ITimeFrame bookedWorkingTime, ITimeFrame currentWorkingTimePeriod)
        {
            CheckUtils.EnsureNotNull(bookedWorkingTime, currentWorkingTimePeriod);

            ITimeFrame originalAdjustedBookedWorkingTime = new TimeFrame(bookedWorkingTime);
            // Capping at the frame end keeps After from being inverted when the period starts
            // after the booked end; the frame then shrinks to zero length at its end.
            ITimeFrame adjustingTimeFrame = new TimeFrame(DateTimeUtils.Min(currentWorkingTimePeriod.StartInterval, bookedWorkingTime.EndInterval), originalAdjustedBookedWorkingTime.EndInterval);
            ITimeFrame newAdjustedBookedWorkingTime;
            // Orders the two instants so Adjusted always runs forward in time. Example: the start
            // moves from 07:50 to 08:00, giving 07:50–08:00; moving from 08:05 to 08:00 gives
            // 08:00–08:05.
            if (originalAdjustedBookedWorkingTime.StartInterval < adjustingTimeFrame.StartInterval) {
                newAdjustedBookedWorkingTime = new TimeFrame(originalAdjustedBookedWorkingTime.StartInterval, adjustingTimeFrame.StartInterval);
            }
            else {
                newAdjustedBookedWorkingTime = new TimeFrame(adjustingTimeFrame.StartInterval, originalAdjustedBookedWorkingTime.StartInterval);
            }

            // Correction is negative when the start moved later and positive when it moved
            // earlier.
            return new BookedWorkingTimeAdjustmentDto {
                Before = originalAdjustedBookedWorkingTime,
                After = adjustingTimeFrame,
                Adjusted = newAdjustedBookedWorkingTime,
                Correction = adjustingTimeFrame.Duration - originalAdjustedBookedWorkingTime.Duration,
                ReasonOfAdjustment = AdjustmentReasonType.WorkingTimePeriodAutoBookingCorrection
            };
        }

        /// <summary>
        /// Mirror of the start case: the end moves to the period end but never before the frame's
        /// own start.
        /// </summary>
        private BookedWorkingTimeAdjustmentDto GenerateEndAdjustmentForWorkingTimePeriodBookingCorrection(ITimeFrame bookedWorkingTime, ITimeFrame currentWorkingTimePeriod)
        {
            CheckUtils.EnsureNotNull(bookedWorkingTime, currentWorkingTimePeriod);

            ITimeFrame originalAdjustedBookedWorkingTime = new TimeFrame(bookedWorkingTime);
            ITimeFrame adjustingTimeFrame = new TimeFrame(originalAdjustedBookedWorkingTime.StartInterval, DateTimeUtils.Max(currentWorkingTimePeriod.EndInterval, bookedWorkingTime.StartInterval));
            ITimeFrame newAdjustedBookedWorkingTime;
            // Adjusted again runs forward, covering the span between the old and the new end
            // whichever direction the end moved.
            if (originalAdjustedBookedWorkingTime.EndInterval < adjustingTimeFrame.EndInterval) {
                newAdjustedBookedWorkingTime = new TimeFrame(originalAdjustedBookedWorkingTime.EndInterval, adjustingTimeFrame.EndInterval);
            }
            else {
                newAdjustedBookedWorkingTime = new TimeFrame(adjustingTimeFrame.EndInterval, originalAdjustedBookedWorkingTime.EndInterval);
            }

            return new BookedWorkingTimeAdjustmentDto {
                Before = originalAdjustedBookedWorkingTime,
                After = adjustingTimeFrame,
                Adjusted = newAdjustedBookedWorkingTime,
                Correction = adjustingTimeFrame.Duration - originalAdjustedBookedWorkingTime.Duration,
                ReasonOfAdjustment = AdjustmentReasonType.WorkingTimePeriodAutoBookingCorrection
            };
        }

        /// <summary>
        /// Applies raster rounding to the valid pairs in chronological order, by first and then
        /// second booking timestamp. Each pair sees the frames already settled for earlier pairs,
        /// which keeps rounded edges from running into them.
        /// </summary>
        private void CalculateAdjustmentForRasterSettingsOfTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingPairDtoT> timeBookingPairs, AdjustedBookedWorkingTimeCalculationBaseDto calculationBase, RasterAutoBookingCorrectionSettingsDto rasterSettings)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto
        {
            CheckUtils.EnsureNotNull(timeBookingPairs, calculationBase, rasterSettings);

            // Grows by one frame per processed pair. It is what the raster calculation treats as
            // the previous booked working times.
            IList<ITimeFrame> checkedBookedWorkingTimes = new List<ITimeFrame>();
            foreach (TimeBookingPairDtoT timeBookingPair in timeBookingPairs.Where(timeBookingPair => timeBookingPair.IsValid).OrderBy(timeBookingPair => timeBookingPair.First.CalculationTimestamp).ThenBy(timeBookingPair => timeBookingPair.Second.CalculationTimestamp)) {
                // Rounding starts from the frame as left by the earlier stages.
                ITimeFrame adjustedBookedWorkingTime = timeBookingPair.AdjustedToTimeFrame();
                (BookingStateForRasterEvaluationType startBookingState, BookingStateForRasterEvaluationType endBookingState) = GetBookingStatesOfBookedWorkingTimeForRasterAdjustments(timeBookingPair.ToTimeFrame(), calculationBase.AllBookedWorkingTimes, calculationBase.ChronologicalStateOfWorkingDay);
                IEnumerable<BookedWorkingTimeAdjustmentDto> newBookedWorkingTimeAdjustments = this.CalculateAdjustmentForRasterSettings(adjustedBookedWorkingTime, startBookingState, endBookingState, checkedBookedWorkingTimes.ToTimeFrameEnumeration(true), rasterSettings, calculationBase.ValidityTimePeriod);

                CalculateAdjustedBookedWorkingTimeResultOfTimeBookingPair<TimeBookingPairDtoT, TimeBookingDtoT>(timeBookingPair, newBookedWorkingTimeAdjustments);

                // Pairs with no adjustments at all have no overview, so their unadjusted frame is
                // added to the collection of checked frames.
                if (timeBookingPair.AdjustedBookedWorkingTime?.WorkingTimeAfterAdjustments is ITimeFrame timeFrameOfAdjustedBookedWorkingTimeAfterRasterAdjustments) {
                    // The stored result already includes the raster entries just added, so the
                    // next pair avoids this pair's rounded frame.
                    checkedBookedWorkingTimes.Add(timeFrameOfAdjustedBookedWorkingTimeAfterRasterAdjustments);
                }
                else {
                    checkedBookedWorkingTimes.Add(adjustedBookedWorkingTime);
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<BookedWorkingTimeAdjustmentDto> CalculateAdjustmentForRasterSettings(ITimeFrame bookedWorkingTime, BookingStateForRasterEvaluationType startBookingState, BookingStateForRasterEvaluationType endBookingState, ITimeFrameEnumeration previousBookedWorkingTimes, RasterAutoBookingCorrectionSettingsDto rasterSettings, ITimeFrame validityTimePeriod)
        {
            // rasterSettings is handled below, where null returns an empty sequence instead of
            // throwing.
            CheckUtils.EnsureNotNull(bookedWorkingTime, validityTimePeriod);

            if (rasterSettings == null) {
                return Enumerable.Empty<BookedWorkingTimeAdjustmentDto>();
            }

            IList<BookedWorkingTimeAdjustmentDto> bookedWorkingTimeAdjustments = new List<BookedWorkingTimeAdjustmentDto>();

            // The running frame: the end edge is rounded from the frame left by the start step.
            ITimeFrame lastAdjustedBookedWorkingTime = bookedWorkingTime;
            // The raster interval is given in minutes and is passed unchanged to RoundingUtils.
            int rasterIntervalInMinutes = rasterSettings.RasterIntervalInMinutes;
            
            // Processes the start edge first and then the end edge, each with its own booking
            // state.
            foreach ((DateTime bookedTimestamp, BookingStateForRasterEvaluationType bookingState, bool isStartBooking) in new[] { (bookedWorkingTime.StartInterval, startBookingState, true), (bookedWorkingTime.EndInterval, endBookingState, false) }) {
                // A null result means no raster correction is configured for this kind of edge, so
                // that edge is left as is.
                RasterCorrectionSettingsForRelevantBookingDto relevantBookingSettings = this.GetRelevantRasterSettings(rasterSettings, bookingState);

                if (isStartBooking) {
                    // A start that lies before the end of the earlier frames overlaps them. Its
                    // settings are replaced by a zero threshold, so it rounds down only when it
                    // already sits on the raster start and otherwise rounds up.
                    if (previousBookedWorkingTimes.Any() && bookedTimestamp < previousBookedWorkingTimes.EndInterval) {
                        relevantBookingSettings = new RasterCorrectionSettingsForRelevantBookingDto {
                            Threshold = TimeSpan.Zero
                        };
                    }
                }

                if (relevantBookingSettings != null) {
                    // Takes the raster frame enclosing the timestamp; for example a 15-minute
                    // raster may give 08:00–08:15 for 08:07.
                    ITimeFrame rasterFrameAroundBooking = RoundingUtils.GetRoundingRange(bookedTimestamp, rasterIntervalInMinutes, 0);

                    DateTime adjustmentTimeframeIntervalOfRelevantBooking;
                    // Rounds down when the distance past the raster start is within the threshold,
                    // and up otherwise. Example: 08:07 with a threshold of 5 minutes rounds up to
                    // 08:15, and with a threshold of 10 minutes it rounds down to 08:00.
                    if (bookedTimestamp - rasterFrameAroundBooking.StartInterval <= relevantBookingSettings.Threshold) {
                        adjustmentTimeframeIntervalOfRelevantBooking = rasterFrameAroundBooking.StartInterval;

                        // Rounding down never reaches back past the end of the latest earlier
                        // frame that ended before the timestamp. Example: an earlier frame ends at
                        // 08:03 and 08:07 rounds down to 08:00, so the result becomes 08:03.
                        DateTime? endOfTouchingPartOfPreviousTimeFrame = previousBookedWorkingTimes.Where(timeFrame => timeFrame.EndInterval < bookedTimestamp).OrderByDescending(timeFrame => timeFrame.EndInterval).FirstOrDefault()?.EndInterval;
                        if (endOfTouchingPartOfPreviousTimeFrame != null) {
                            adjustmentTimeframeIntervalOfRelevantBooking = DateTimeUtils.Max(adjustmentTimeframeIntervalOfRelevantBooking, endOfTouchingPartOfPreviousTimeFrame.Value);
                        }
                    }
                    else {
                        adjustmentTimeframeIntervalOfRelevantBooking = rasterFrameAroundBooking.EndInterval;

                        // Rounding up is capped by the start of the latest-starting earlier frame
                        // that begins after the timestamp, when such a frame exists.
                        DateTime? startOfOverlappingPartOfNextTimeFrame = previousBookedWorkingTimes.Where(timeFrame => timeFrame.StartInterval > bookedTimestamp).OrderByDescending(timeFrame => timeFrame.StartInterval).FirstOrDefault()?.StartInterval;
                        if (startOfOverlappingPartOfNextTimeFrame != null) {
                            adjustmentTimeframeIntervalOfRelevantBooking = DateTimeUtils.Min(adjustmentTimeframeIntervalOfRelevantBooking, startOfOverlappingPartOfNextTimeFrame.Value);
                        }
                    }

                    // The rounded instant is then clamped into the validity period, first from
                    // below and then from above.
                    DateTime endIntervalOfAdjustmentTimeframeAfterAdjustment = DateTimeUtils.Max(adjustmentTimeframeIntervalOfRelevantBooking, validityTimePeriod.StartInterval);
                    endIntervalOfAdjustmentTimeframeAfterAdjustment = DateTimeUtils.Min(endIntervalOfAdjustmentTimeframeAfterAdjustment, validityTimePeriod.EndInterval);

                    // When rounding and clamping leave the timestamp unchanged, no entry is
                    // written and the running frame stays the same.
                    if (bookedTimestamp != endIntervalOfAdjustmentTimeframeAfterAdjustment) {
                        bool isOmittedLater = false;

                        ITimeFrame workingTimeBeforeAdjustments = lastAdjustedBookedWorkingTime;
                        ITimeFrame workingTimeAfterAdjustments;
                        ITimeFrame adjusted;

                        if (isStartBooking) {
                            // A start rounded past the frame's end swallows the whole frame. The
                            // frame becomes zero length at the rounded instant and is flagged, so
                            // the end edge is not evaluated.
                            isOmittedLater = endIntervalOfAdjustmentTimeframeAfterAdjustment > bookedWorkingTime.EndInterval;
                            if (isOmittedLater) {
                                workingTimeAfterAdjustments = new TimeFrame(endIntervalOfAdjustmentTimeframeAfterAdjustment, endIntervalOfAdjustmentTimeframeAfterAdjustment);
                                adjusted = new TimeFrame(endIntervalOfAdjustmentTimeframeAfterAdjustment, lastAdjustedBookedWorkingTime.StartInterval);
                            }
                            else {
                                // The normal start case keeps the current end. Adjusted is given
                                // from the new start to the old start, so for a round-down it
                                // covers the gained time.
                                workingTimeAfterAdjustments = new TimeFrame(endIntervalOfAdjustmentTimeframeAfterAdjustment, lastAdjustedBookedWorkingTime.EndInterval);
                                adjusted = new TimeFrame(endIntervalOfAdjustmentTimeframeAfterAdjustment, lastAdjustedBookedWorkingTime.StartInterval);
                            }
                        }
                        else {
                            // An end rounded before the frame's start collapses the frame to zero
                            // length at the rounded instant.
                            if (endIntervalOfAdjustmentTimeframeAfterAdjustment < bookedWorkingTime.StartInterval) {
                                workingTimeAfterAdjustments = new TimeFrame(endIntervalOfAdjustmentTimeframeAfterAdjustment, endIntervalOfAdjustmentTimeframeAfterAdjustment);
                                adjusted = new TimeFrame(endIntervalOfAdjustmentTimeframeAfterAdjustment, lastAdjustedBookedWorkingTime.EndInterval);
                            }
                            else {
                                // The normal end case keeps the current start. Adjusted is given
                                // from the old end to the new end.
                                workingTimeAfterAdjustments = new TimeFrame(lastAdjustedBookedWorkingTime.StartInterval, endIntervalOfAdjustmentTimeframeAfterAdjustment);
                                adjusted = new TimeFrame(lastAdjustedBookedWorkingTime.EndInterval, endIntervalOfAdjustmentTimeframeAfterAdjustment);
                            }
                        }
                        
                        // Correction is the change in duration. Example: 08:07–12:00 with its
                        // start rounded up to 08:15 gives -8 minutes.
                        bookedWorkingTimeAdjustments.Add(new BookedWorkingTimeAdjustmentDto {
                            Before = workingTimeBeforeAdjustments,
                            After = workingTimeAfterAdjustments,
                            Adjusted = adjusted,
                            Correction = workingTimeAfterAdjustments.Duration - workingTimeBeforeAdjustments.Duration,
                            ReasonOfAdjustment = AdjustmentReasonType.RasterAutoBookingCorrection
                        });

                        // After a collapsed start the end edge is skipped, so the running frame is
                        // not updated either.
                        if (isOmittedLater) {
                            break;
                        }

                        // The end edge is computed from the frame produced by the start edge.
                        lastAdjustedBookedWorkingTime = workingTimeAfterAdjustments;
                    }
                }
            }
            
            return bookedWorkingTimeAdjustments;
        }

        /// <summary>
        /// Classifies a frame's two edges for raster settings. A frame's start is the working time
        /// start only when it equals the earliest start of all frames; otherwise it is a break end.
        /// An empty enumeration makes First throw.
        /// </summary>
        public (BookingStateForRasterEvaluationType startBookingState, BookingStateForRasterEvaluationType endBookingState) GetBookingStatesOfBookedWorkingTimeForRasterAdjustments(ITimeFrame bookedWorkingTime, ITimeFrameEnumeration allBookedWorkingTimes, WorkingDayChronologicalStateType chronologicalStateOfWorkingDay)
        {
            CheckUtils.EnsureNotNull(bookedWorkingTime, allBookedWorkingTimes);

            BookingStateForRasterEvaluationType startingPauseBookingState;
            if (allBookedWorkingTimes.OrderBy(timeFrame => timeFrame.StartInterval).First().StartInterval == bookedWorkingTime.StartInterval) {
                startingPauseBookingState = BookingStateForRasterEvaluationType.WorkingTimeStart;
            }
            else {
                startingPauseBookingState = BookingStateForRasterEvaluationType.BreakEnd;
            }

            BookingStateForRasterEvaluationType endingPauseBookingState;
            // The end counts as the working time end only on a past working day and only if it
            // equals the latest end of all frames. Otherwise it is a break start, including the
            // last frame of a day that is not yet past.
            if (chronologicalStateOfWorkingDay == WorkingDayChronologicalStateType.PastWorkingDay && allBookedWorkingTimes.OrderByDescending(timeFrame => timeFrame.EndInterval).First().EndInterval == bookedWorkingTime.EndInterval) {
                endingPauseBookingState = BookingStateForRasterEvaluationType.WorkingTimeEnd;
            }
            else {
                endingPauseBookingState = BookingStateForRasterEvaluationType.BreakStart;
            }

            return (startingPauseBookingState, endingPauseBookingState);
        }

        private RasterCorrectionSettingsForRelevantBookingDto GetRelevantRasterSettings(RasterAutoBookingCorrectionSettingsDto overallRasterSettings, BookingStateForRasterEvaluationType bookingState)
        {
            // Returns the matching sub-setting, which may be null, and that disables the
            // correction for that edge. An unknown state throws NotSupportedException.
            switch (bookingState) {
                case BookingStateForRasterEvaluationType.WorkingTimeStart:
                    return overallRasterSettings.WorkingTimeStart;
                case BookingStateForRasterEvaluationType.WorkingTimeEnd:
                    return overallRasterSettings.WorkingTimeEnd;
                case BookingStateForRasterEvaluationType.BreakStart:
                    return overallRasterSettings.BreakStart;
                case BookingStateForRasterEvaluationType.BreakEnd:
                    return overallRasterSettings.BreakEnd;
                default:
                    throw new NotSupportedException($"not implemented for {bookingState}");
            }
        }

        /// <summary>
        /// Some of the given adjustments to apply could affect the current booked working times in terms of new or altered
        /// booked working times as well as affected by previous changes that were made to the booked working times arising
        /// from calling this method. The new booked working time that results from calling this method is stored in the time
        /// booking pair object.
        /// </summary>
        /// <typeparam name="TimeBookingPairDtoT">Type of the related time booking pair.</typeparam>
        /// <typeparam name="TimeBookingDtoT">Type of the calculation time booking.</typeparam>
        /// <param name="timeBookingPair">Time booking pair to create information about the new booked working time for.</param>
        /// <param name="calculatedAdjustments">All adjusted time bookings that should be applied to the time booking pair in terms of its booked working time.</param>
        private void CalculateAdjustedBookedWorkingTimeResultOfTimeBookingPair<TimeBookingPairDtoT, TimeBookingDtoT>(TimeBookingPairDtoT timeBookingPair, IEnumerable<BookedWorkingTimeAdjustmentDto> calculatedAdjustments)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto
        {
            CheckUtils.EnsureNotNull(timeBookingPair, calculatedAdjustments);

            // An empty list leaves the pair untouched, so a pair with no adjustments in any stage
            // keeps a null overview.
            if (calculatedAdjustments.Empty()) {
                // nothing to apply
                return;
            }

            // Created only so the line below can read WorkingTimeAdjustments; the whole overview
            // is replaced at the end anyway.
            if (timeBookingPair.AdjustedBookedWorkingTime is null) {
                timeBookingPair.AdjustedBookedWorkingTime = new AdjustedBookedWorkingTimeOverviewDto();
            }

            ITimeFrame bookedWorkingTime = timeBookingPair.ToTimeFrame();
            // New entries go after those of earlier stages. ToList materialises the merged list
            // once, so the position numbers set below stay on the same objects.
            IEnumerable<BookedWorkingTimeAdjustmentDto> allPreviousAdjustments = (timeBookingPair.AdjustedBookedWorkingTime.WorkingTimeAdjustments ?? Enumerable.Empty<BookedWorkingTimeAdjustmentDto>());
            IEnumerable<BookedWorkingTimeAdjustmentDto> mergedAdjustments = allPreviousAdjustments.Concat(calculatedAdjustments).ToList();

            // Positions are reassigned 1-based over the whole merged list. Example: two offset
            // entries followed by one raster entry get positions 1, 2 and 3. The existing entries'
            // positions are overwritten.
            for (var i = 0; i < mergedAdjustments.Count(); i++) {
                mergedAdjustments.ElementAt(i).Position = i + 1;
            }
            
            // The result is the After of the last merged entry, so the stage that ran last decides
            // the pair's final frame.
            ITimeFrame newBookedWorkingTime = this.CalculateWorkingTimeAfterAdjustments(bookedWorkingTime, mergedAdjustments);

            // The overall correction is measured against the unadjusted pair frame, not against
            // the result of the previous stage.
            TimeSpan correction = newBookedWorkingTime.Duration - bookedWorkingTime.Duration;

            // The overview is replaced as a whole rather than modified, so every field always
            // comes from the same merged list.
            timeBookingPair.AdjustedBookedWorkingTime = new AdjustedBookedWorkingTimeOverviewDto {
                WorkingTimeAdjustments = mergedAdjustments,
                Correction = correction,
                WorkingTimeAfterAdjustments = newBookedWorkingTime
            };
        }

        /// <inheritdoc />
        public ITimeFrame CalculateWorkingTimeAfterAdjustments(ITimeFrame bookedWorkingTime, IEnumerable<BookedWorkingTimeAdjustmentDto> calculatedWorkingTimeAdjustments)
        {
            // Relies on the entries being chained, with each Before being the previous After,
            // which is how every stage in this class builds them.
            CheckUtils.EnsureNotNull(bookedWorkingTime, calculatedWorkingTimeAdjustments);

            if (calculatedWorkingTimeAdjustments.Any()) {
                return calculatedWorkingTimeAdjustments.Last().After;
            }

            // With no adjustments, the input frame itself is returned.
            return bookedWorkingTime;
        }
    }
}
