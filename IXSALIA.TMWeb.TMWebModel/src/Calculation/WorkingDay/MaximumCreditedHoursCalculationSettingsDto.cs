/*
 * Holds a credited-hours limit as a TimeSpan value, together with the processing type to use with
 * it.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class MaximumCreditedHoursCalculationSettingsDto
    {
        public MaximumCreditedHoursCalculationSettingsDto() { }
        public TimeSpan Value { get; set; }

        public MaximumCreditedHoursProcessingType ProcessingType { get; set; }
    }
}
