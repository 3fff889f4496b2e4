/*
 * One explanation step: its entry type and the time change that step applied.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Explanation
{
    public class CalculationExplanationEntryDto
    {
        public CalculationExplanationEntryDto()
        {
        }

        public CalculationExplanationEntryType Type { get; set; }

        public TimeSpan Change { get; set; }
    }
}
