/*
 * Irregularity entry whose type is fixed to AbsenceWithTimeBookings; it adds no fields to its
 * base.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class AbsenceWithTimeBookingsIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public AbsenceWithTimeBookingsIrregularityDto() : base(IrregularityType.AbsenceWithTimeBookings)
        {
        }
    }
}
