/*
 * Period-violation entry typed FlexitimePeriodViolation, holding only the inherited violation
 * duration.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class FlexiTimeIrregularityDto : PeriodViolationIrregularityDto
    {
        public FlexiTimeIrregularityDto() : base(IrregularityType.FlexitimePeriodViolation)
        {
        }
    }
}
