/*
 * Premium results for a day or a month: one evaluation per premium definition, plus the overall
 * premium base and premium times.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXSALIA.TMWeb.TMWebExporter.Model.Premium;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class PremiumEvaluationOfTimeBalanceListDto
    {
        public PremiumEvaluationOfTimeBalanceListDto()
        {
            // Starts as an empty sequence, so the evaluations can be enumerated safely before a
            // caller assigns a list.
            DefinitionEvaluations = Enumerable.Empty<PremiumDefinitionEvaluationDto>();
        }

        public IEnumerable<PremiumDefinitionEvaluationDto> DefinitionEvaluations { get; set; }

        public TimeSpan OverallPremiumBase { get; set; }

        public TimeSpan OverallPremium { get; set; }
    }
}
