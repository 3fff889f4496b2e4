/*
 * Turns a WorkingDayTotalTimePremiumDto into an immutable form for the calculation. It copies the
 * flags and converts each configuration into the DefinedTimeSpanBasedPremiumConfigurationDto
 * shared with overtime premiums. ToDefinedTimeSpanBasedPremiumDto reduces it to the definition id,
 * the time-account flag and those configurations, the same shape that DefinedOvertimePremiumDto
 * produces.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.Calculation;

namespace IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime.Evaluation
{
    /// <summary>
    /// A working day total time premium prepared for the calculation.
    /// </summary>
    public class DefinedWorkingDayTotalTimePremiumDto
    {
        public DefinedWorkingDayTotalTimePremiumDto(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium)
        {
            CheckUtils.EnsureNotNull(workingDayTotalTimePremium);

            PremiumDefinitionId = workingDayTotalTimePremium.PremiumDefinitionId;
            IsConsideredInTimeAccount = workingDayTotalTimePremium.IsConsideredInTimeAccount;
            IsConsideringCreditedAbsenceHours = workingDayTotalTimePremium.IsConsideringCreditedAbsenceHours;
            AreHolidayPremiumsReducing = workingDayTotalTimePremium.AreHolidayPremiumsReducing;
            // A null collection yields an empty list. Each range is copied unchanged: From 8h and
            // To 10h at 25 percent stay so, and GenerateTimeFrameFromRange on a base moment later
            // yields base plus 8h to base plus 10h.
            Configurations = (workingDayTotalTimePremium.Configurations ?? Enumerable.Empty<WorkingDayTotalTimePremiumConfigurationDto>())
                .Select(configuration => new DefinedTimeSpanBasedPremiumConfigurationDto(configuration.From, configuration.To, configuration.PercentalPremium, configuration.WeekdaysAssignment))
                .ToList();
        }

        public long PremiumDefinitionId { get; }

        public bool IsConsideredInTimeAccount { get; }

        public bool IsConsideringCreditedAbsenceHours { get; }

        public bool AreHolidayPremiumsReducing { get; }

        public IEnumerable<DefinedTimeSpanBasedPremiumConfigurationDto> Configurations { get; }

        /// <summary>
        /// The credited-absence and holiday-premium flags stay behind. Configurations is the same
        /// list instance, not a copy.
        /// </summary>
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
