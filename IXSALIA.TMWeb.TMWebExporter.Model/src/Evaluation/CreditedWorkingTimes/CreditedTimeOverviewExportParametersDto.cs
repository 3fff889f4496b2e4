/*
 * Gathers the inputs for exporting the credited time overview: the selected period, the staff, the
 * premium definitions, the per-staff results, the time rendering choice and the custom field
 * definitions.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.PeriodSelection;
using IXSALIA.TMWeb.TMWebExporter.Model.Premium;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.CreditedWorkingTimes
{
    public class CreditedTimeOverviewExportParametersDto : BaseEvaluationExportParametersDto
    {
        public PeriodSelectionDto PeriodSelection { get; set; }
        public IEnumerable<ExtendedStaffInformationDto> Staff { get; set; }
        public IEnumerable<BasicPremiumDefinitionDto> PremiumDefinitions { get; set; }
        public IEnumerable<CreditedTimeOverviewForStaffDto> EvaluationData { get; set; }
        /// <summary>
        /// Defaults to AsTimeSpan, so times are rendered as time spans unless AsDouble is set.
        /// </summary>
        public EvaluationExportTimeSpanRenderingType TimeSpanRenderingType { get; set; } = EvaluationExportTimeSpanRenderingType.AsTimeSpan;
        /// <summary>
        /// Starts empty rather than null, unlike the other collections here, so it can be
        /// enumerated without a null check.
        /// </summary>
        public IEnumerable<CustomStaffMasterDataDefinitionDto> CustomStaffMasterDataDefinitions { get; set; } = Enumerable.Empty<CustomStaffMasterDataDefinitionDto>();
    }
}
