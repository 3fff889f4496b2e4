/*
 * Period-violation entry with its type fixed to BookingTimePeriodViolation, carrying only the
 * inherited violation duration.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class BookingTimeIrregularityDto : PeriodViolationIrregularityDto
    {
        public BookingTimeIrregularityDto() : base(IrregularityType.BookingTimePeriodViolation)
        {
        }
    }
}
