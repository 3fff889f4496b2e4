/*
 * Turns a HolidayPremiumDto into an immutable form for the calculation. It copies the flags, both
 * percentages and the default half-holiday range, and wraps each individual holiday configuration
 * in a DefinedIndividualHolidayPremiumDto. Nothing is computed; the class only fixes the values
 * and replaces a null configuration collection with an empty one.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Holiday.Evaluation
{
    /// <summary>
    /// A holiday premium prepared for the calculation.
    /// </summary>
    public class DefinedHolidayPremiumDto
    {
        public DefinedHolidayPremiumDto(HolidayPremiumDto holidayPremium)
        {
            CheckUtils.EnsureNotNull(holidayPremium);

            PremiumDefinitionId = holidayPremium.PremiumDefinitionId;
            IsConsideredInTimeAccount = holidayPremium.IsConsideredInTimeAccount;
            IsEvaluationBasedOnWorkingDays = holidayPremium.IsEvaluationBasedOnWorkingDays;
            IsReducingAllocatedTimeForHalfHolidays = holidayPremium.IsReducingAllocatedTimeForHalfHolidays;
            FullHolidayPercentalPremium = holidayPremium.FullHolidayPercentalPremium;
            HalfHolidayPercentalPremium = holidayPremium.HalfHolidayPercentalPremium;
            // The same PremiumTimeRangeDto instance as in the source is kept, so later changes to
            // its From or To show here too; null passes through unchanged.
            DefaultTimeRangeForHalfHolidays = holidayPremium.DefaultTimeRangeForHalfHolidays;
            // ToList builds the individual premiums once. A null element in the source collection
            // reaches the DefinedIndividualHolidayPremiumDto constructor and its null check.
            IndividualHolidayPremiums = (holidayPremium.IndividualHolidayPremiumConfigurations ?? Enumerable.Empty<IndividualHolidayPremiumConfigurationDto>())
                .Select(configuration => new DefinedIndividualHolidayPremiumDto(configuration))
                .ToList();
        }

        public long PremiumDefinitionId { get; }

        public bool IsConsideredInTimeAccount { get; }

        public bool IsEvaluationBasedOnWorkingDays { get; }

        public bool IsReducingAllocatedTimeForHalfHolidays { get; }

        public double FullHolidayPercentalPremium { get; }

        public double HalfHolidayPercentalPremium { get; }

        public PremiumTimeRangeDto DefaultTimeRangeForHalfHolidays { get; }

        public IEnumerable<DefinedIndividualHolidayPremiumDto> IndividualHolidayPremiums { get; }
    }
}
