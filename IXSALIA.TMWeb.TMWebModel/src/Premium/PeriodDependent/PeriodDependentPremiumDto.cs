using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent
{
    /// <summary>
    /// A period dependent premium of a premium regulation.
    /// </summary>
    public class PeriodDependentPremiumDto
    {
        public long Id { get; set; }

        public long PremiumDefinitionId { get; set; }

        public bool AreHolidayPremiumsReducing { get; set; }

        public bool IsConsideredInTimeAccount { get; set; }

        public bool IsEvaluationBasedOnWorkingDays { get; set; }

        public bool IsUsingMinRequiredWorkingTimes { get; set; }

        /// <summary>
        /// Only applies when IsUsingMinRequiredWorkingTimes is set.
        /// </summary>
        public TimeSpan MinRequiredWorkingTimes { get; set; }

        public IEnumerable<PeriodDependentPremiumConfigurationDto> Configurations { get; set; } = Enumerable.Empty<PeriodDependentPremiumConfigurationDto>();
    }
}
