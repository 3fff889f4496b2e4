using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// The evaluated premiums of one working day, grouped by premium type.
    /// </summary>
    public class PremiumEvaluationDto
    {
        public TimeSpan OverallPremiumBase { get; set; }

        public TimeSpan OverallPremium { get; set; }

        public IEnumerable<PremiumDefinitionEvaluationDto> HolidayPremiumEvaluations { get; set; } = Enumerable.Empty<PremiumDefinitionEvaluationDto>();

        public IEnumerable<PremiumDefinitionEvaluationDto> PeriodDependentPremiumEvaluations { get; set; } = Enumerable.Empty<PremiumDefinitionEvaluationDto>();

        public IEnumerable<PremiumDefinitionEvaluationDto> OvertimePremiumEvaluations { get; set; } = Enumerable.Empty<PremiumDefinitionEvaluationDto>();

        public IEnumerable<PremiumDefinitionEvaluationDto> WorkingDayTotalTimePremiumEvaluations { get; set; } = Enumerable.Empty<PremiumDefinitionEvaluationDto>();

        /// <summary>
        /// The evaluations of all premium types (holiday, period dependent, overtime, working day total time).
        /// </summary>
        public IEnumerable<PremiumDefinitionEvaluationDto> DefinitionEvaluations =>
            new[] { HolidayPremiumEvaluations, PeriodDependentPremiumEvaluations, OvertimePremiumEvaluations, WorkingDayTotalTimePremiumEvaluations }
                .Where(evaluations => evaluations != null)
                .SelectMany(evaluations => evaluations);
    }
}
