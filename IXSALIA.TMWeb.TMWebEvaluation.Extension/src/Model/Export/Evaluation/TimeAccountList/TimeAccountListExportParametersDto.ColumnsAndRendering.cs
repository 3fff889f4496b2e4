/*
 * Time account list export options: which custom staff master data fields to include, and whether
 * time spans render as decimals.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList {
    public partial class TimeAccountListExportParametersDto : BaseEvaluationExportParametersDto {
        public IEnumerable<long> IncludingCustomStaffMasterDataDefinitionIds { get; set; }

        public bool IsTimeSpanRenderingDecimal { get; set; }
    }
}
