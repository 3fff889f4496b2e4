using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.EvaluationParameter
{
    /// <summary>
    /// All parameters used for determining Premiums.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PremiumParametersDto
    {
        /// <summary>
        /// Gets the premium regulation id.
        /// </summary>
        public long? PremiumRegulationId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [restrict premium bases to working time].
        /// </summary>
        public bool RestrictPremiumBasesToCreditedWorkingTime { get; set; } = true;
    }
}
