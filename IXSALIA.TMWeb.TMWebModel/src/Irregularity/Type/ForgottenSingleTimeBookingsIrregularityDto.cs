/*
 * Irregularity entry typed ForgottenSingleTimeBookings that adds nothing beyond the inherited
 * type, staff and working day.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class ForgottenSingleTimeBookingsIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public ForgottenSingleTimeBookingsIrregularityDto() : base(IrregularityType.ForgottenSingleTimeBookings)
        {
        }
    }
}
