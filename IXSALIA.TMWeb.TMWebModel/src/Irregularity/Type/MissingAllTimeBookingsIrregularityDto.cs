/*
 * Irregularity entry typed MissingAllTimeBookings, carrying only the inherited staff and working
 * day.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class MissingAllTimeBookingsIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public MissingAllTimeBookingsIrregularityDto() : base(IrregularityType.MissingAllTimeBookings)
        {
        }
    }
}
