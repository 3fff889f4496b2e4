/*
 * Turns an OvertimePremiumDto read from a premium regulation into an immutable form for the
 * calculation. The constructor copies the flags, renaming the credited-absence flag, and rebuilds
 * each configuration as a DefinedTimeSpanBasedPremiumConfigurationDto, the shape shared with
 * working day total time premiums. ToDefinedTimeSpanBasedPremiumDto then reduces it further to the
 * definition id, the time-account flag and those configurations.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.Calculation;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// An overtime premium prepared for the calculation.
    /// </summary>
    public class DefinedOvertimePremiumDto
    {
        public DefinedOvertimePremiumDto(OvertimePremiumDto overtimePremium)
        {
            CheckUtils.EnsureNotNull(overtimePremium);

            PremiumDefinitionId = overtimePremium.PremiumDefinitionId;
            IsConsideredInTimeAccount = overtimePremium.IsConsideredInTimeAccount;
            IsConsideringCreditedAbsenceHoursForOvertime = overtimePremium.IsConsideringCreditedAbsenceHours;
            AreHolidayPremiumsReducing = overtimePremium.AreHolidayPremiumsReducing;
            ArePeriodDependentPremiumsReducing = overtimePremium.ArePeriodDependentPremiumsReducing;
            // A null collection yields an empty list. ToList runs the conversion once, so
            // Configurations is a fixed list rather than a query that runs again on each
            // enumeration. Each WeekdaysAssignment is passed on by reference, not copied.
            Configurations = (overtimePremium.Configurations ?? Enumerable.Empty<OvertimePremiumConfigurationDto>())
                .Select(configuration => new DefinedTimeSpanBasedPremiumConfigurationDto(configuration.From, configuration.To, configuration.PercentalPremium, configuration.WeekdaysAssignment))
                .ToList();
        }

        public long PremiumDefinitionId { get; }

        public bool IsConsideredInTimeAccount { get; }

        public bool IsConsideringCreditedAbsenceHoursForOvertime { get; }

        public bool AreHolidayPremiumsReducing { get; }

        public bool ArePeriodDependentPremiumsReducing { get; }

        public IEnumerable<DefinedTimeSpanBasedPremiumConfigurationDto> Configurations { get; }

        public DefinedTimeSpanBasedPremiumDto ToDefinedTimeSpanBasedPremiumDto()
        {
            return new DefinedTimeSpanBasedPremiumDto
            {
                PremiumDefinitionId = PremiumDefinitionId,
                IsConsideredInTimeAccount = IsConsideredInTimeAccount,
                Configurations = Configurations
            };
        }
    }
}
