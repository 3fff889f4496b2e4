/*
 * Bundles the inputs for adjusting booked working time: the auto-booking-correction settings, all
 * booked working times, the working day's chronological state, its time bookings, a validity
 * period, and the booking and core time periods. It only holds values; each property stays null or
 * at its default until it is set.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.BookingAdjustment
{
    public class AdjustedBookedWorkingTimeCalculationBaseDto
    {
        public AdjustedBookedWorkingTimeCalculationBaseDto()
        {
        }

        public AutoBookingCorrectionDto AutoBookingCorrectionSettings { get; set; }

        public ITimeFrameEnumeration AllBookedWorkingTimes { get; set; }

        public WorkingDayChronologicalStateType ChronologicalStateOfWorkingDay { get; set; }

        public IEnumerable<CalculationTimeBookingDto> TimeBookings { get; set; }

        public ITimeFrame ValidityTimePeriod { get; set; }

        public ITimeFrameEnumeration BookingTimePeriods { get; set; }

        public ITimeFrameEnumeration CoreTimePeriods { get; set; }
    }
}
