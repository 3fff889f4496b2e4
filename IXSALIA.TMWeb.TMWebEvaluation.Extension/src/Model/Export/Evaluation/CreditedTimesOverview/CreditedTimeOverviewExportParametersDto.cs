/*
 * Credited-times overview export parameters: the inherited Initiator and FileType, a flag for
 * decimal time span rendering, and ids of custom staff master data definitions to include.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview
{
    public class CreditedTimeOverviewExportParametersDto
        : BaseEvaluationExportParametersDto
    {
        public bool IsTimeSpanRenderingDecimal
        {
            get;
            set;
        }

        public IEnumerable<long> IncludingCustomStaffMasterDataDefinitionIds
        {
            get;
            set;
        }

    }
}
