/*
 * Input for a time account list export: the list rows, custom master data definitions and how time
 * spans are rendered.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList
{
    public class TimeAccountListExportParametersDto : BaseEvaluationExportParametersDto
    {
        public TimeAccountListExportParametersDto()
        {
        }

        public IEnumerable<TimeAccountListDto> TimeAccountLists { get; set; }

        public IEnumerable<CustomStaffMasterDataDefinitionDto> CustomStaffMasterDataDefinitions { get; set; }

        /// <summary>
        /// Defaults to rendering as a time span, so callers that never set it get that format.
        /// </summary>
        public EvaluationExportTimeSpanRenderingType TimeSpanRenderingType { get; set; } = EvaluationExportTimeSpanRenderingType.AsTimeSpan;
    }
}
