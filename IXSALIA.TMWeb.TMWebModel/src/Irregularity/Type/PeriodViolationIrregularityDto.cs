/*
 * Abstract base for period-violation entries: each subclass passes its fixed type up, and all of
 * them share a violation duration that is zero by default.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public abstract class PeriodViolationIrregularityDto : IrregularityOfIrregularityReportDto
    {
        protected PeriodViolationIrregularityDto(IrregularityType irregularityType) : base(irregularityType)
        {
        }

        public TimeSpan ViolationDuration { get; set; }
    }
}
