/*
 * Wraps the credited working time results for several working days in one object.
 */
using System.Collections.Generic;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.CreditedWorkingTimes
{
    public class CreditedWorkingTimesOnWorkingDaysSyncDto
    {
        public IEnumerable<CreditedWorkingTimesOnWorkingDaySyncDto> WorkingDays { get; set; }
    }
}
