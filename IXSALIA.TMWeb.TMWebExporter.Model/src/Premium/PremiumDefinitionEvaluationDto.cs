/*
 * Premium result for one premium definition, keyed by its identifier: the base time and the
 * resulting premium time.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Premium
{
    public class PremiumDefinitionEvaluationDto
    {
        public PremiumDefinitionEvaluationDto()
        {
        }

        public long PremiumDefinitionId { get; set; }

        public TimeSpan PremiumBase { get; set; }

        public TimeSpan Premium { get; set; }
    }
}
