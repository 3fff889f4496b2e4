using System;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium {
    /// <summary>
    /// Calculated premium value for one premium definition, with no staff or day attached.
    /// </summary>
    public class CalculatedPremiumTimeAccountCorrectionDto {
        /// <summary>
        /// the calculated time account correction value
        /// </summary>
        public TimeSpan Value { get; set; }

        /// <summary>
        /// the premium definition
        /// </summary>
        public PremiumDefinitionDto PremiumDefinition { get; set; }
    }
}
