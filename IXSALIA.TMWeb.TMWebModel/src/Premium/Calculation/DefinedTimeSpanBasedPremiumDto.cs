using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Calculation
{
    /// <summary>
    /// A premium whose base is a time span, prepared for the calculation.
    /// </summary>
    public class DefinedTimeSpanBasedPremiumDto
    {
        public long PremiumDefinitionId { get; set; }

        public bool IsConsideredInTimeAccount { get; set; }

        public IEnumerable<DefinedTimeSpanBasedPremiumConfigurationDto> Configurations { get; set; }
    }
}
