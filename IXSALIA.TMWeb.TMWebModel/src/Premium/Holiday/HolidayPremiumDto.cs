using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Holiday
{
    /// <summary>
    /// A holiday premium of a premium regulation.
    /// </summary>
    public class HolidayPremiumDto
    {
        public long Id { get; set; }

        public long PremiumDefinitionId { get; set; }

        public bool IsConsideredInTimeAccount { get; set; }

        public bool IsEvaluationBasedOnWorkingDays { get; set; }

        public bool IsReducingAllocatedTimeForHalfHolidays { get; set; }

        public double FullHolidayPercentalPremium { get; set; }

        public double HalfHolidayPercentalPremium { get; set; }

        /// <summary>
        /// Null means that half holidays are not restricted to a time range.
        /// </summary>
        public PremiumTimeRangeDto DefaultTimeRangeForHalfHolidays { get; set; }

        public IEnumerable<IndividualHolidayPremiumConfigurationDto> IndividualHolidayPremiumConfigurations { get; set; } = Enumerable.Empty<IndividualHolidayPremiumConfigurationDto>();
    }
}
