/*
 * Input for a time balance list export: an optional period selection, the staff covered, premium
 * definitions and the per-staff time balance lists. Every member is nullable.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.PeriodSelection;
using IXSALIA.TMWeb.TMWebExporter.Model.Premium;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeBalanceList
{
    public class TimeBalanceListExportParametersDto : BaseEvaluationExportParametersDto
    {
        public TimeBalanceListExportParametersDto()
        {
        }

        public PeriodSelectionDto? PeriodSelection { get; set; }

        public IEnumerable<StaffInformationDto>? Staff { get; set; }

        /// <summary>
        /// Each entry has an Id, Name and ShortName, so a PremiumDefinitionId from a premium
        /// evaluation can be looked up here by Id.
        /// </summary>
        public IEnumerable<BasicPremiumDefinitionDto>? PremiumDefinitions { get; set; }

        public IEnumerable<TimeBalanceListDto>? TimeBalanceLists { get; set; }
    }
}
