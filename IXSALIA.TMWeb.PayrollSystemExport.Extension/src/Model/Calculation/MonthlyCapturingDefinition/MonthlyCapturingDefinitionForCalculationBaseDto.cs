/*
 * Abstract base holding the time-span and day wage type lists, which the Dalug and Lexware
 * subclasses fill from an entity's wage types.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition
{
    public abstract class MonthlyCapturingDefinitionForCalculationBaseDto
    {
        protected MonthlyCapturingDefinitionForCalculationBaseDto()
        {}

        public IEnumerable<TimeSpanWageTypeForCalculationDto> TimeSpanWageTypes { get; set; }
        public IEnumerable<DayWageTypeForCalculationDto> DayWageTypes { get; set; }
    }
}
