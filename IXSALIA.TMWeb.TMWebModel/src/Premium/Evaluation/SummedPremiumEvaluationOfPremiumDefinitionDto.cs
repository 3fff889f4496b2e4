using System;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// Premium base and premium of one premium definition, summed over several working days.
    /// </summary>
    public class SummedPremiumEvaluationOfPremiumDefinitionDto
    {
        public long PremiumDefinitionId { get; set; }

        public TimeSpan PremiumBase { get; set; }

        public TimeSpan Premium { get; set; }
    }
}
