/*
 * Holds one overtime premium as stored in a premium regulation; DefinedOvertimePremiumDto builds
 * the calculation form from it.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// An overtime premium of a premium regulation.
    /// </summary>
    public class OvertimePremiumDto
    {
        public long Id { get; set; }

        public long PremiumDefinitionId { get; set; }

        public bool AreHolidayPremiumsReducing { get; set; }

        public bool ArePeriodDependentPremiumsReducing { get; set; }

        public bool IsConsideredInTimeAccount { get; set; }

        public bool IsConsideringCreditedAbsenceHours { get; set; }

        /// <summary>
        /// Starts empty, but the setter accepts null; DefinedOvertimePremiumDto treats null as no
        /// configurations.
        /// </summary>
        public IEnumerable<OvertimePremiumConfigurationDto> Configurations { get; set; } = Enumerable.Empty<OvertimePremiumConfigurationDto>();
    }
}
