/*
 * Records the carryover produced by the credited-hours calculation, together with the processing
 * type applied.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class MaximumCreditedHoursCalculationResultDto
    {
        public MaximumCreditedHoursCalculationResultDto() { }

        public TimeSpan Carryover { get; set; }

        public MaximumCreditedHoursProcessingType ProcessingType { get; set; }
    }
}
