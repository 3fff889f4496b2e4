using System;

namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// Time deducted from the total time as punishment for a working time period violation.
    /// </summary>
    public class WorkingTimesReductionDueToPeriodViolationDto
    {
        public WorkingTimesReductionDueToPeriodViolationDto() { }

        public TimeSpan ReductionDuration { get; set; }
    }
}
