/*
 * Turns a day's time bookings, sorted by calculation timestamp, into working-time pairs and
 * attendance pairs, and measures booked and evaluated time from pairs built that way. For
 * working-time pairs, the injected working-time status calculator gives each booking's status from
 * the previous status and the booking type. For attendance pairs, the attendance status calculator
 * does the same, and a pair closes whenever the status changes. The generic methods do the work,
 * and the non-generic overloads only fix the DTO types. The time methods turn valid or complete
 * pairs into time frames and intersect them with other frames to get durations.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    public class TimeBookingPairCalculationCore : ITimeBookingPairCalculationCore
    {
        #region Fields and Properties

        /// <summary>
        /// Shared by all instances; it records statuses that the pairing switch does not handle.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeBookingPairCalculationCore>();

        private readonly IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore;
        private readonly IAttendanceStatusCalculationCore attendanceStatusCalculationCore;

        #endregion Fields and Properties

        #region Constructor

        public TimeBookingPairCalculationCore(IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore, IAttendanceStatusCalculationCore attendanceStatusCalculationCore)
        {
            this.workingTimeStatusCalculationCore = workingTimeStatusCalculationCore;
            this.attendanceStatusCalculationCore = attendanceStatusCalculationCore;
        }

        #endregion Constructor

        #region WorkingTimeBookingPair related methods

        /// <summary>
        /// Opens a pair on the first WorkingTime or OfficalAbsence status that follows
        /// NoWorkingTime or Unknown, and closes it on the next NoWorkingTime. For example, statuses
        /// Unknown→WorkingTime, WorkingTime, NoWorkingTime for bookings A, B, C give one pair,
        /// First A and Second C, with TimeBookings A, B, C. Every pair gets its validity only after
        /// the loop.
        /// </summary>
        public IEnumerable<TimeBookingPairDtoT> CalculateBookedTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingDtoT> timeBookingsOfDay, Date workingDay) where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>, new() where TimeBookingDtoT : CalculationTimeBookingDto
        {
            // Null or empty input returns an empty sequence without consulting the status
            // calculator.
            if (timeBookingsOfDay == null || !timeBookingsOfDay.Any())
            {
                return Enumerable.Empty<TimeBookingPairDtoT>();
            }

            var timeBookingPairs = new List<TimeBookingPairDtoT>();
            // Null means no pair is open. The next booking creates one lazily.
            var currentTimeBookingPair = (TimeBookingPairDtoT)default;
            // Unknown is the start state handed to the status calculator for the first booking.
            var previousBookingStatus = WorkingTimeStatusType.Unknown;

            // Collects every booking since the last closed pair. It is flushed into the pair's
            // TimeBookings when the pair closes or when the loop ends.
            var bookingsToAddToTimeBookingPair = new List<TimeBookingDtoT>();

            // Sorting makes the status transitions follow time order whatever the input order is.
            foreach (TimeBookingDtoT currentBooking in timeBookingsOfDay.OrderBy(timeBooking => timeBooking.CalculationTimestamp))
            {
                bookingsToAddToTimeBookingPair.Add(currentBooking);

                if (currentTimeBookingPair == null)
                {
                    currentTimeBookingPair = new TimeBookingPairDtoT() { WorkingDay = workingDay };
                }

                WorkingTimeStatusType currentBookingStatus = workingTimeStatusCalculationCore.CalculateWorkingStatus(previousBookingStatus, currentBooking.BookingType);

                switch (currentBookingStatus)
                {
                    case WorkingTimeStatusType.WorkingTime:
                    case WorkingTimeStatusType.OfficalAbsence:
                        // A WorkingTime status right after another WorkingTime status leaves First
                        // unchanged, so the booking only stays in the buffer.
                        if (previousBookingStatus == WorkingTimeStatusType.NoWorkingTime || previousBookingStatus == WorkingTimeStatusType.Unknown)
                        {
                            // This can happen when an Unknown status came between two start
                            // bookings. The open pair is stored without a Second, so it is later
                            // rated SecondBookingIsMissing, and a new pair begins with this
                            // booking.
                            if (currentTimeBookingPair.First != null)
                            {
                                timeBookingPairs.Add(currentTimeBookingPair);
                                currentTimeBookingPair = new TimeBookingPairDtoT { WorkingDay = workingDay };
                            }
                            currentTimeBookingPair.First = currentBooking;
                        }
                        break;
                    case WorkingTimeStatusType.NoWorkingTime:
                        // The pair closes even when First is null, for example when the day's
                        // first booking already yields NoWorkingTime. Such a pair is rated
                        // FirstBookingIsMissing.
                        currentTimeBookingPair.Second = currentBooking;
                        currentTimeBookingPair.TimeBookings.AddRange(bookingsToAddToTimeBookingPair);
                        // AddRange has already copied the references into the pair, so clearing
                        // the buffer does not empty the stored pair.
                        bookingsToAddToTimeBookingPair.Clear();
                        timeBookingPairs.Add(currentTimeBookingPair);
                        // Setting the pair to null makes the next booking start a fresh pair.
                        currentTimeBookingPair = null;
                        break;
                    case WorkingTimeStatusType.Unknown:
                        // The open pair stays untouched. Because Unknown is carried forward as the
                        // previous status, a following start booking can open a new pair.
                        logger.Info("Unknown working status for booking: " + currentBooking);
                        break;
                    default:
                        logger.Error("Unknown working status: " + currentBookingStatus);
                        break;
                }

                // The status is carried forward in every case, including the logged ones.
                previousBookingStatus = currentBookingStatus;
            }

            // A pair left open at the end is emitted only if it has an endpoint, and it takes the
            // remaining buffered bookings.
            if (currentTimeBookingPair != null && (currentTimeBookingPair.First != null || currentTimeBookingPair.Second != null))
            {	// there is an unfinished time booking pair
                currentTimeBookingPair.TimeBookings.AddRange(bookingsToAddToTimeBookingPair);
                timeBookingPairs.Add(currentTimeBookingPair);
            }

            // This also rates pairs that were stored without a Second.
            foreach (TimeBookingPairDtoT timeBookingPair in timeBookingPairs)
            {
                timeBookingPair.Validity = GetWorkingTimeBookingPairValidity<TimeBookingPairDtoT, TimeBookingDtoT>(timeBookingPair);
            }

            return timeBookingPairs;
        }

        /// <summary>
        /// Same pairing, fixed to the TimeBookingDto types and materialized as a list.
        /// </summary>
        public IList<TimeBookingPairDto> CalculateBookedTimeBookingPairs(IEnumerable<TimeBookingDto> timeBookingsOfDay, Date workingDay)
        {
            return CalculateBookedTimeBookingPairs<TimeBookingPairDto, TimeBookingDto>(timeBookingsOfDay, workingDay).ToList();
        }

        public IEnumerable<CalculationTimeBookingPairDto> CalculateBookedTimeBookingPairs(IEnumerable<CalculationTimeBookingDto> timeBookingsOfDay, Date workingDay)
        {
            return CalculateBookedTimeBookingPairs<CalculationTimeBookingPairDto, CalculationTimeBookingDto>(timeBookingsOfDay, workingDay);
        }

        #region AttendanceTimeBookingPair related methods

        /// <summary>
        /// Each change of attendance status closes a pair. The pair runs from the booking that
        /// began the previous status to the current booking and carries the previous status. For
        /// example, with statuses Unknown→S1 for A, S1 for B and S1→S2 for C, the first change only
        /// records A. C then yields the pair (A, C, S1) with TimeBookings A, B, C. Bookings after
        /// the last change never form a pair.
        /// </summary>
        public IEnumerable<AttendanceTimeBookingPairDtoT> CalculateBookedAttendanceTimeBookingPairs<AttendanceTimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingDtoT> timeBookingsOfDay, Date workingDay) where AttendanceTimeBookingPairDtoT : MinimumAttendanceTimeBookingPairDto<TimeBookingDtoT>, new() where TimeBookingDtoT : CalculationTimeBookingDto
        {
            if (timeBookingsOfDay == null || !timeBookingsOfDay.Any())
            {
                return Enumerable.Empty<AttendanceTimeBookingPairDtoT>();
            }

            var attendanceTimeBookingPairs = new List<AttendanceTimeBookingPairDtoT>();
            AttendanceStatusType previousAttendanceStatus = AttendanceStatusType.Unknown;
            // Stays null until the first status change, so the change away from the initial
            // Unknown produces no pair.
            TimeBookingDtoT previousValidTimeBooking = default;

            var bookingsToAddToTimeBookingPair = new List<TimeBookingDtoT>();

            foreach (TimeBookingDtoT currentBooking in timeBookingsOfDay.OrderBy(timeBooking => timeBooking.CalculationTimestamp))
            {
                bookingsToAddToTimeBookingPair.Add(currentBooking);

                AttendanceStatusType currentAttendanceStatusBasedOnBookingType = attendanceStatusCalculationCore.GetAttendanceStatusOfBookingType(previousAttendanceStatus, currentBooking.BookingType);

                // Bookings that keep the status are only buffered.
                if (currentAttendanceStatusBasedOnBookingType != previousAttendanceStatus)
                {
                    if (previousValidTimeBooking != null)
                    {
                        var attendanceTimeBookingPair = new AttendanceTimeBookingPairDtoT
                        {
                            WorkingDay = workingDay,
                            AttendanceStatusType = previousAttendanceStatus,
                            First = previousValidTimeBooking,
                            Second = currentBooking,
                        };
                        attendanceTimeBookingPair.TimeBookings.AddRange(bookingsToAddToTimeBookingPair);

                        attendanceTimeBookingPairs.Add(attendanceTimeBookingPair);
                        bookingsToAddToTimeBookingPair.Clear();
                        // The closing booking also opens the next pair, so it appears in the
                        // TimeBookings of both pairs.
                        bookingsToAddToTimeBookingPair.Add(currentBooking);
                    }

                    // On the first change the buffer is not cleared, so bookings before it go into
                    // the first pair.
                    previousValidTimeBooking = currentBooking;
                    previousAttendanceStatus = currentAttendanceStatusBasedOnBookingType;
                }
            }

            return attendanceTimeBookingPairs;
        }

        public IList<AttendanceTimeBookingPairDto> CalculateBookedAttendanceTimeBookingPairs(IEnumerable<TimeBookingDto> timeBookingsOfDay, Date workingDay)
        {
            return CalculateBookedAttendanceTimeBookingPairs<AttendanceTimeBookingPairDto, TimeBookingDto>(timeBookingsOfDay, workingDay).ToList();
        }

        public IEnumerable<CalculationAttendanceTimeBookingPairDto> CalculateBookedAttendanceTimeBookingPairs(IEnumerable<CalculationTimeBookingDto> timeBookingsOfDay, Date workingDay)
        {
            return CalculateBookedAttendanceTimeBookingPairs<CalculationAttendanceTimeBookingPairDto, CalculationTimeBookingDto>(timeBookingsOfDay, workingDay);
        }

        #endregion AttendanceTimeBookingPair related methods


        #endregion WorkingTimeBookingPair related methods

        #region WorkingTimeBookingPairValidityType related methods

        /// <summary>
        /// First is checked before Second, so a pair with neither booking reports
        /// FirstBookingIsMissing.
        /// </summary>
        public WorkingTimeBookingPairValidityType GetWorkingTimeBookingPairValidity<TimeBookingPairDtoT, TimeBookingDtoT>(TimeBookingPairDtoT timeBookingPair) where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT> where TimeBookingDtoT : CalculationTimeBookingDto
        {
            if (timeBookingPair.First == null)
            {
                return WorkingTimeBookingPairValidityType.FirstBookingIsMissing;
            }
            else if (timeBookingPair.Second == null)
            {
                return WorkingTimeBookingPairValidityType.SecondBookingIsMissing;
            }
            else
            {
                return WorkingTimeBookingPairValidityType.Valid;
            }
        }

        #endregion WorkingTimeBookingPairValidityType related methods

        #region Time calculation related methods

        /// <summary>
        /// Only IsValid pairs count. A pair's adjusted working time is used when present, and its
        /// raw frame otherwise. The frames are combined with mergeTimeFrames set.
        /// </summary>
        public ITimeFrameEnumeration CalculateBookedWorkingTime(IEnumerable<CalculationTimeBookingPairDto> timeBookingPairs)
        {
            CheckUtils.EnsureNotNull(timeBookingPairs);

            IList<ITimeFrame> bookedTimeFrames = new List<ITimeFrame>();
            foreach (CalculationTimeBookingPairDto timebookingPair in timeBookingPairs)
            {
                if (timebookingPair.IsValid)
                {
                    ITimeFrame timeFrame;

                    if (timebookingPair.AdjustedBookedWorkingTime != null)
                    {
                        timeFrame = timebookingPair.AdjustedBookedWorkingTime.WorkingTimeAfterAdjustments;
                    }
                    else
                    {
                        timeFrame = timebookingPair.ToTimeFrame();
                    }

                    bookedTimeFrames.Add(timeFrame);
                }
            }

            return bookedTimeFrames.ToTimeFrameEnumeration(mergeTimeFrames: true);
        }

        public TimeSpan CalculateTotalBookedWorkingTimes(ITimeFrameEnumeration bookedWorkingTimes)
        {
            // A null enumeration yields zero instead of a duration.
            if (bookedWorkingTimes == null)
            {
                return TimeSpan.Zero;
            }
            return bookedWorkingTimes.TotalDuration;
        }

        /// <summary>
        /// Sums the overlap of the pair's working frame with each booking frame separately. Booking
        /// frames that overlap each other therefore add their shared part more than once. An
        /// invalid pair yields zero.
        /// </summary>
        public TimeSpan CalculateEvaluatedWorkingTimeOfTimeBookingPair(CalculationTimeBookingPairDto timeBookingPair, IEnumerable<ITimeFrame> bookingTimeFrames)
        {
            CheckUtils.EnsureNotNull(timeBookingPair, bookingTimeFrames);

            if (!timeBookingPair.IsValid)
            {
                return TimeSpan.Zero;
            }

            // The frame is chosen the same way as in CalculateBookedWorkingTime: the adjusted
            // frame when present, the raw frame otherwise.
            ITimeFrame workingTimeFrameOfBooking = timeBookingPair.AdjustedBookedWorkingTime?.WorkingTimeAfterAdjustments ?? timeBookingPair.ToTimeFrame();

            TimeSpan durationOfIntersection = TimeSpan.Zero;
            foreach (ITimeFrame bookingTimeFrame in bookingTimeFrames)
            {
                if (bookingTimeFrame != null)
                {
                    durationOfIntersection += ITimeIntervalUtils.GetDurationOfIntersection(bookingTimeFrame, workingTimeFrameOfBooking);
                }
                else
                {
                    // A null frame adds nothing and is only logged.
                    logger.Error("Booking time frame is internally not set!");
                }
            }
            return durationOfIntersection;
        }

        /// <summary>
        /// Counts the part of the pair's window that lies inside the booking frames and inside the
        /// booked working time. For example, a window of 10:00–11:00, booking frames of 9:00–12:00
        /// and working time of 8:00–10:30 give 30 minutes. An incomplete pair yields zero.
        /// </summary>
        public TimeSpan CalculateEvaluatedWorkingTimeOfAttendanceTimeBookingPair(CalculationAttendanceTimeBookingPairDto attendanceTimeBookingPair, ITimeFrameEnumeration bookingTimeFrames, ITimeFrameEnumeration bookedWorkingTimes)
        {
            CheckUtils.EnsureNotNull(attendanceTimeBookingPair, bookingTimeFrames, bookedWorkingTimes);

            if (!attendanceTimeBookingPair.IsComplete)
            {
                return TimeSpan.Zero;
            }

            ITimeFrame absenceWorkingTimeFrame = attendanceTimeBookingPair.ToTimeFrame();
            // The intersection pieces are kept unmerged before the second intersection.
            ITimeFrameEnumeration intersectionOfBookingTimeFrameAndAbsenceTimeFrame = bookingTimeFrames.GetIntersections(absenceWorkingTimeFrame).ToTimeFrameEnumeration(mergeTimeFrames: false);
            ITimeFrameEnumeration actualAbsenceTimeFrame = intersectionOfBookingTimeFrameAndAbsenceTimeFrame.GetIntersections(bookedWorkingTimes);
            TimeSpan absenceTimeOfAttendanceTimeBookingPair = actualAbsenceTimeFrame.TotalDuration; // window of attendance status corresponds to window of absence 
            return absenceTimeOfAttendanceTimeBookingPair;
        }

        /// <summary>
        /// Unlike CalculateBookedWorkingTime, this ignores adjustments and does not merge overlaps
        /// between pairs; it only adds the raw durations of valid pairs.
        /// </summary>
        public TimeSpan CalculateTotalTimeOfTimeBookingPairs(IEnumerable<CalculationTimeBookingPairDto> timeBookingPairs)
        {
            CheckUtils.EnsureNotNull(timeBookingPairs);

            return timeBookingPairs
                .Where(x => x.IsValid)
                .Select(x => x.RawDuration)
                .Sum();
        }

        #endregion Time calculation related methods

    }
}
