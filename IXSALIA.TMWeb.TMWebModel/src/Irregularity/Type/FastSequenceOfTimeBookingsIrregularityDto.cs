/*
 * Irregularity entry typed FastSequenceOfTimeBookings that keeps the two time bookings of the
 * pair, while equality still compares only the staff and working day from its base.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class FastSequenceOfTimeBookingsIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public FastSequenceOfTimeBookingsIrregularityDto() : base(IrregularityType.FastSequenceOfTimeBookings)
        {
        }

        public CalculationTimeBookingDto FirstTimeBooking { get; set; }

        public CalculationTimeBookingDto SecondTimeBooking { get; set; }
    }
}
