using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// Premiums summed over several working days (e.g. a week or a month), in total and per premium definition.
    /// </summary>
    public class SummedPremiumEvaluationDto
    {
        private readonly List<SummedPremiumEvaluationOfPremiumDefinitionDto> premiumDefinitionEvaluations = new List<SummedPremiumEvaluationOfPremiumDefinitionDto>();

        public TimeSpan OverallPremiumBase { get; set; }

        public TimeSpan OverallPremium { get; set; }

        /// <summary>
        /// One entry per premium definition, in the order the definitions were first imported.
        /// </summary>
        public IEnumerable<SummedPremiumEvaluationOfPremiumDefinitionDto> PremiumDefinitionEvaluations => premiumDefinitionEvaluations;

        /// <summary>
        /// Adds the premiums of one working day to the sums.
        /// </summary>
        public void Import(PremiumEvaluationDto premiumEvaluation)
        {
            CheckUtils.EnsureNotNull(premiumEvaluation);

            OverallPremiumBase += premiumEvaluation.OverallPremiumBase;
            OverallPremium += premiumEvaluation.OverallPremium;

            foreach (PremiumDefinitionEvaluationDto definitionEvaluation in premiumEvaluation.DefinitionEvaluations)
            {
                SummedPremiumEvaluationOfPremiumDefinitionDto summedEvaluation = premiumDefinitionEvaluations.FirstOrDefault(x => x.PremiumDefinitionId == definitionEvaluation.PremiumDefinitionId);
                if (summedEvaluation == null)
                {
                    summedEvaluation = new SummedPremiumEvaluationOfPremiumDefinitionDto { PremiumDefinitionId = definitionEvaluation.PremiumDefinitionId };
                    premiumDefinitionEvaluations.Add(summedEvaluation);
                }

                summedEvaluation.PremiumBase += definitionEvaluation.PremiumBase;
                summedEvaluation.Premium += definitionEvaluation.Premium;
            }
        }
    }
}
