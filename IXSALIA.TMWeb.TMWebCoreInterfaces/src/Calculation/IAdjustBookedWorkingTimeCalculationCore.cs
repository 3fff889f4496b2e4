/*
 * Defines the operations for auto-correcting booked working time. Three calculators turn one
 * booked working time frame into adjustment records, one each for offset, working-time-period and
 * raster settings, and a final method applies such records to a frame. The types chain together.
 * The start and end booking states returned by the raster state lookup fit the raster calculator's
 * two state parameters. Each per-setting calculator returns
 * IEnumerable<BookedWorkingTimeAdjustmentDto>, the type that CalculateWorkingTimeAfterAdjustments
 * consumes.
 */
using System.Collections.Generic;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.Calculation.BookingAdjustment;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// CalculateAdjustmentsForTimeBookingPairs is the only member that returns void, so it hands no
    /// value back to its caller. It is generic: the pair type must derive from
    /// MinimumTimeBookingPairDto of the booking type, and the booking type must derive from
    /// CalculationTimeBookingDto, so derived DTOs can be passed in. The offset calculator, the
    /// working-time-period calculator and the raster state lookup each take a
    /// WorkingDayChronologicalStateType. The raster calculator takes none, and takes the previously
    /// booked working times and a validity period instead.
    /// </summary>
    public interface IAdjustBookedWorkingTimeCalculationCore
    {
        // ----------------------------------------------------------------------
        public void CalculateAdjustmentsForTimeBookingPairs<TimeBookingPairDtoT, TimeBookingDtoT>(IEnumerable<TimeBookingPairDtoT> timeBookingPairs, AdjustedBookedWorkingTimeCalculationBaseDto calculationBase)
            where TimeBookingPairDtoT : MinimumTimeBookingPairDto<TimeBookingDtoT>
            where TimeBookingDtoT : CalculationTimeBookingDto;

        // ----------------------------------------------------------------------
        public IEnumerable<BookedWorkingTimeAdjustmentDto> CalculateAdjustmentForOffsetSettings(ITimeFrame bookedWorkingTime, ITimeFrameEnumeration originalBookedWorkingTimes, OffsetAutoBookingCorrectionSettingsDto offsetSettings, IEnumerable<CalculationTimeBookingDto> timeBookings, ITimeFrame validityTimePeriod, WorkingDayChronologicalStateType chronologicalStateOfWorkingDay);

        // ----------------------------------------------------------------------
        public IEnumerable<BookedWorkingTimeAdjustmentDto> CalculateAdjustmentForWorkingTimePeriodSettings(ITimeFrame bookedWorkingTime, ITimeFrameEnumeration allBookedWorkingTimes, WorkingTimePeriodAutoBookingCorrectionSettingsDto workingTimePeriodSettings, ITimeFrameEnumeration bookingTimePeriods, ITimeFrameEnumeration coreTimePeriods, WorkingDayChronologicalStateType chronologicalStateOfWorkingDay);

        // ----------------------------------------------------------------------
        public IEnumerable<BookedWorkingTimeAdjustmentDto> CalculateAdjustmentForRasterSettings(ITimeFrame bookedWorkingTime, BookingStateForRasterEvaluationType startBookingState, BookingStateForRasterEvaluationType endBookingState, ITimeFrameEnumeration previousBookedWorkingTimes, RasterAutoBookingCorrectionSettingsDto rasterSettings, ITimeFrame validityTimePeriod);

        // ----------------------------------------------------------------------
        public (BookingStateForRasterEvaluationType startBookingState, BookingStateForRasterEvaluationType endBookingState) GetBookingStatesOfBookedWorkingTimeForRasterAdjustments(ITimeFrame bookedWorkingTime, ITimeFrameEnumeration allBookedWorkingTimes, WorkingDayChronologicalStateType chronologicalStateOfWorkingDay);

        // ----------------------------------------------------------------------
        public ITimeFrame CalculateWorkingTimeAfterAdjustments(ITimeFrame bookedWorkingTime, IEnumerable<BookedWorkingTimeAdjustmentDto> calculatedWorkingTimeAdjustments);
    }
}
