/*
 * Turns a PeriodDependentPremiumDto into an immutable form for the calculation. It copies the
 * flags and wraps each configuration in a DefinedPeriodDependentPremiumConfigurationDto, which
 * supplies the time frames on a working day or a calendar day. The stored minimum working time is
 * resolved here against its switch, so later code reads a single value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent.Evaluation
{
    /// <summary>
    /// A period dependent premium prepared for the calculation.
    /// </summary>
    public class DefinedPeriodDependentPremiumDto
    {
        public DefinedPeriodDependentPremiumDto(PeriodDependentPremiumDto periodDependentPremium)
        {
            CheckUtils.EnsureNotNull(periodDependentPremium);

            PremiumDefinitionId = periodDependentPremium.PremiumDefinitionId;
            IsConsideredInTimeAccount = periodDependentPremium.IsConsideredInTimeAccount;
            IsEvaluationBasedOnWorkingDays = periodDependentPremium.IsEvaluationBasedOnWorkingDays;
            AreHolidayPremiumsReducing = periodDependentPremium.AreHolidayPremiumsReducing;
            // When IsUsingMinRequiredWorkingTimes is false the stored value is ignored: a stored
            // 4h gives TimeSpan.Zero, while with the switch on it gives 4h.
            MinRequiredWorkingTimes = periodDependentPremium.IsUsingMinRequiredWorkingTimes ? periodDependentPremium.MinRequiredWorkingTimes : TimeSpan.Zero;
            // A null collection yields an empty list; a null element fails the null check in the
            // configuration constructor.
            Configurations = (periodDependentPremium.Configurations ?? Enumerable.Empty<PeriodDependentPremiumConfigurationDto>())
                .Select(configuration => new DefinedPeriodDependentPremiumConfigurationDto(configuration))
                .ToList();
        }

        public long PremiumDefinitionId { get; }

        public bool IsConsideredInTimeAccount { get; }

        public bool IsEvaluationBasedOnWorkingDays { get; }

        public bool AreHolidayPremiumsReducing { get; }

        /// <summary>
        /// Zero when the premium does not require a minimum working time.
        /// </summary>
        public TimeSpan MinRequiredWorkingTimes { get; }

        public IEnumerable<DefinedPeriodDependentPremiumConfigurationDto> Configurations { get; }
    }
}
