/*
 * Fixes one individual holiday premium configuration for the calculation: the holiday definition
 * id, the optional time range and the percentage, copied after a null check.
 */
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Holiday.Evaluation
{
    /// <summary>
    /// An individual holiday premium prepared for the calculation.
    /// </summary>
    public class DefinedIndividualHolidayPremiumDto
    {
        public DefinedIndividualHolidayPremiumDto(IndividualHolidayPremiumConfigurationDto configuration)
        {
            CheckUtils.EnsureNotNull(configuration);

            HolidayDefinitionId = configuration.HolidayDefinitionId;
            // Shared by reference with the configuration; null is kept.
            TimeRange = configuration.TimeRange;
            PercentalPremium = configuration.PercentalPremium;
        }

        public long HolidayDefinitionId { get; }

        public PremiumTimeRangeDto TimeRange { get; }

        public double PercentalPremium { get; }
    }
}
