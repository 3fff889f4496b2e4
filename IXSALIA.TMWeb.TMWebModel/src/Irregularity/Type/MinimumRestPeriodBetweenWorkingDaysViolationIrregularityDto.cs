/*
 * Period-violation entry typed MinimumRestPeriodBetweenWorkingDaysViolation. Its ordered overtimes
 * start as an empty sequence rather than null, so the list can be enumerated right away.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto : PeriodViolationIrregularityDto
    {
        public MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto() : base(IrregularityType
            .MinimumRestPeriodBetweenWorkingDaysViolation)
        {
        }
        
        public IEnumerable<OrderedOvertimeDto> OrderedOvertimes { get; set; } = Enumerable.Empty<OrderedOvertimeDto>();
    }
}
