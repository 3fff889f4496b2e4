/*
 * Extends the basic regulation data with its four kinds of premiums and the premium definitions
 * they refer to. Each premium carries a PremiumDefinitionId, and the definitions themselves travel
 * along in PremiumDefinitions.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Regulation
{
    /// <summary>
    /// A premium regulation with its premiums and the premium definitions they refer to.
    /// </summary>
    public class PremiumRegulationDto : MinimumPremiumRegulationDto
    {
        /// <summary>
        /// All five collections start empty but can be set to null. The Defined* constructors each
        /// take a single premium, so handling a null collection is left to the code that iterates
        /// them.
        /// </summary>
        public IEnumerable<OvertimePremiumDto> OvertimePremiums { get; set; } = Enumerable.Empty<OvertimePremiumDto>();

        public IEnumerable<PeriodDependentPremiumDto> PeriodDependentPremiums { get; set; } = Enumerable.Empty<PeriodDependentPremiumDto>();

        public IEnumerable<WorkingDayTotalTimePremiumDto> WorkingDayTotalTimePremiums { get; set; } = Enumerable.Empty<WorkingDayTotalTimePremiumDto>();

        public IEnumerable<HolidayPremiumDto> HolidayPremiums { get; set; } = Enumerable.Empty<HolidayPremiumDto>();

        public IEnumerable<PremiumDefinitionDto> PremiumDefinitions { get; set; } = Enumerable.Empty<PremiumDefinitionDto>();
    }
}
