/*
 * Irregularity entry with its type fixed to ExistingTimeBookingsOnNoneAllocatedWorkingDay; the
 * staff and working day come from its base.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto()
            : base(IrregularityType.ExistingTimeBookingsOnNoneAllocatedWorkingDay)
        {
        }
    }
}
