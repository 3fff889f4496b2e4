using System;
using System.Collections.Generic;
using TimePeriodLibrary = Itenso.TimePeriod;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// ITimeBookingPairCalculationCore.
    /// Main interface, that offers the services of calculating TimeBookingPairs and the times based on them.
    /// </summary>
    public interface ITimeBookingPairCalculationCore
    {
        #region Methods

        /// <summary>
        /// Calculate time booking pairs for booked working time
        /// </summary>
        IEnumerable<TimeBookingPairDtoT> CalculateBookedTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingDtoT> timeBookingsOfDay, TimePeriodLibrary.Date workingDay)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>, new()
            where TimeBookingDtoT : CalculationTimeBookingDto;

        /// <summary>
        /// Calculate time booking pairs for booked working time
        /// </summary>
        IList<TimeBookingPairDto> CalculateBookedTimeBookingPairs(IEnumerable<TimeBookingDto> timeBookingsOfDay, TimePeriodLibrary.Date workingDay);

        /// <summary>
        /// Calculate time booking pairs for booked working time
        /// </summary>
        IEnumerable<CalculationTimeBookingPairDto> CalculateBookedTimeBookingPairs(IEnumerable<CalculationTimeBookingDto> timeBookingsOfDay, TimePeriodLibrary.Date workingDay);

        /// <summary>
        /// Attendance variant of the pair calculation; the result type must derive from
        /// MinimumAttendanceTimeBookingPairDto and have a parameterless constructor so pairs can be
        /// created generically.
        /// </summary>
        IEnumerable<AttendanceTimeBookingPairDtoT> CalculateBookedAttendanceTimeBookingPairs<AttendanceTimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingDtoT> timeBookingsOfDay, TimePeriodLibrary.Date workingDay)
            where AttendanceTimeBookingPairDtoT : MinimumAttendanceTimeBookingPairDto<TimeBookingDtoT>, new()
            where TimeBookingDtoT : CalculationTimeBookingDto;

        /// <summary>
        /// Overload for full TimeBookingDto input; returns a list rather than a lazy sequence.
        /// </summary>
        IList<AttendanceTimeBookingPairDto> CalculateBookedAttendanceTimeBookingPairs(IEnumerable<TimeBookingDto> timeBookingsOfDay, TimePeriodLibrary.Date workingDay);
        /// <summary>
        /// Overload for CalculationTimeBookingDto input, returning the calculation-specific
        /// attendance pair type.
        /// </summary>
        IEnumerable<CalculationAttendanceTimeBookingPairDto> CalculateBookedAttendanceTimeBookingPairs(IEnumerable<CalculationTimeBookingDto> timeBookingsOfDay, TimePeriodLibrary.Date workingDay);

        /// <summary>
        /// Classifies one pair; both type arguments must be given explicitly because
        /// TimeBookingDtoT cannot be inferred from the pair argument alone.
        /// </summary>
        WorkingTimeBookingPairValidityType GetWorkingTimeBookingPairValidity<TimeBookingPairDtoT, TimeBookingDtoT>(TimeBookingPairDtoT timeBookingPair)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto;

        /// <summary>
        /// Turns the booking pairs into the time frames that count as booked working time; its
        /// result feeds CalculateTotalBookedWorkingTimes and the evaluated-time methods below.
        /// </summary>
        ITimeFrameEnumeration CalculateBookedWorkingTime(IEnumerable<CalculationTimeBookingPairDto> timeBookingPairs);

        /// <summary>
        /// Sums the durations of the booked working time frames into one total.
        /// </summary>
        TimeSpan CalculateTotalBookedWorkingTimes(ITimeFrameEnumeration bookedWorkingTimes);

        /// <summary>
        /// Berechnet den Anteil des CalculationTimeBookingPairDto am CalculationAttendanceTimeBookingPairDto.
        /// </summary>
        TimeSpan CalculateEvaluatedWorkingTimeOfTimeBookingPair(CalculationTimeBookingPairDto timeBookingPair, IEnumerable<ITimeFrame> bookingTimeFrames);

        /// <summary>
        /// Berechnet die Gesamtzeit eines CalculationAttendanceTimeBookingPairDto
        /// </summary>
        TimeSpan CalculateEvaluatedWorkingTimeOfAttendanceTimeBookingPair(CalculationAttendanceTimeBookingPairDto attendanceTimeBookingPair, ITimeFrameEnumeration bookingTimeFrames, ITimeFrameEnumeration bookedWorkingTimes);

        /// <summary>
        /// Berechnet die Gesamtzeit der CalculationTimeBookingPairDto
        /// </summary>
        TimeSpan CalculateTotalTimeOfTimeBookingPairs(IEnumerable<CalculationTimeBookingPairDto> timeBookingPairs);

        #endregion
    }
}
