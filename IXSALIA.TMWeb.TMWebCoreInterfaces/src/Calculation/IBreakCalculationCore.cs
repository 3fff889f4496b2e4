/*
 * Evaluates breaks for one working day. By their types, booked breaks come from time booking pairs
 * through CalculateBookedBreaks, and the day's defined breaks come from the daily work schedule
 * through GetDefinedBreaksOfWorkingDay. CalculateBreakEvaluation takes both results, together with
 * credited working times, total time and break settings, and returns a BreakEvaluationDto. Each of
 * the four per-break-type methods returns a BreakTypeEvaluationDto, and the total breaks time is
 * combined from a booked total and a correction.
 */
using System;
using System.Collections.Generic;

using Itenso.TimePeriod;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Schedules.Calculation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// The flexible, working-time-dependent and working-day break calculators each take previously
    /// evaluated breaks as EvaluatedBreakForSubtractionDto values. The fixed break calculator takes
    /// neither those nor booked breaks, so fixed breaks can be evaluated without any other
    /// break-type result. The working-day variant measures against a TimeSpan total time rather
    /// than credited working times. CalculateBookedBreaks returns an IList of BookedBreakDto,
    /// CalculateBreakEvaluation accepts booked breaks as an IEnumerable, and the per-type methods
    /// take them as an ITimeFrameEnumeration instead.
    /// </summary>
    public interface IBreakCalculationCore
    {
        // ----------------------------------------------------------------------
        public IList<BookedBreakDto> CalculateBookedBreaks(IEnumerable<CalculationTimeBookingPairDto> timeBookingPairsOfDay, Date workingDay, IEnumerable<ITimeFrame> bookingTimeFrames);

        // ----------------------------------------------------------------------
        public DefinedBreaksAtWorkingDayDto GetDefinedBreaksOfWorkingDay(Date workingDay, DailyWorkScheduleDto workSchedule, ITimeFrame configuredValidityTimePeriod, IEnumerable<ITimeFrame> bookingTimeFrames, GlobalEvaluationParametersDto globalEvaluationParameters);

        // ----------------------------------------------------------------------
        public BreakEvaluationDto CalculateBreakEvaluation(ITimeFrameEnumeration creditedWorkingTimes, TimeSpan totalTime, DefinedBreaksAtWorkingDayDto definedBreaksOfDay, IEnumerable<BookedBreakDto> bookedBreaks, IEnumerable<ITimeFrame> bookingTimeFrames, OverallBreakSettingsDto overallBreakSettings, TimeSpan minimumDurationOfRestBreak, bool isEvaluatingBreaksDependently);

        // ----------------------------------------------------------------------
        public BreakTypeEvaluationDto CalculateFixedBreaks(IEnumerable<DefinedFixedBreakAtWorkingDayDto> definedFixedBreaks, ITimeFrameEnumeration creditedWorkingTimes);

        // ----------------------------------------------------------------------
        public BreakTypeEvaluationDto CalculateFlexibleBreaks(IEnumerable<DefinedFlexibleBreakAtWorkingDayDto> definedFlexibleBreaks, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakForSubtractionDto> previousEvaluatedBreaks, DefinedRestBreakSettingsDto definedRestBreakSettings);

        // ----------------------------------------------------------------------
        public BreakTypeEvaluationDto CalculateWorkingTimeDependentBreaks(IEnumerable<DefinedWorkingTimeDependentBreakAtWorkingDayDto> definedWorkingTimeDependentBreaks, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakForSubtractionDto> previousEvaluatedBreaks, DefinedRestBreakSettingsDto definedRestBreakSettings);

        // ----------------------------------------------------------------------
        public BreakTypeEvaluationDto CalculateWorkingDayBreaks(IEnumerable<DefinedWorkingDayBreakAtWorkingDayDto> definedWorkingDayBreaks, TimeSpan totalTime, ITimeFrameEnumeration bookedBreaks, IEnumerable<EvaluatedBreakForSubtractionDto> previousEvaluatedBreaks, DefinedRestBreakSettingsDto definedRestBreakSettings);

        // ----------------------------------------------------------------------
        public TimeSpan CalculateTotalBreaksTime(TimeSpan totalBookedBreaksTime, TimeSpan totalBreaksTimeCorrection);

        // ----------------------------------------------------------------------
        // when forced breaks are present, the breaks still have to be subtracted from the credited working times,
        // so the performed working time does not increase its duration when forced breaks are present
        // returns creditedWorkingTimes minus forcedBreaks
        public ITimeFrameEnumeration ConsiderBreaksInCreditedWorkingTimes(ITimeFrameEnumeration creditedWorkingTimes, IEnumerable<ForcedBreakDto> forcedBreaks);
    }
}
