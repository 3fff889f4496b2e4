/*
 * Input for a staff data report export: the report rows plus lists of contracts and custom master
 * data definitions, with the file type inherited from the base. These collections stay null until
 * assigned, because the constructor sets nothing.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Contract;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport
{
    public class StaffDataReportExportParametersDto : BaseEvaluationExportParametersDto
    {
        public IEnumerable<BasicContractDto> Contracts { get; set; }

        public IEnumerable<CustomStaffMasterDataDefinitionDto> CustomStaffMasterDataDefinitions { get; set; }

        public IEnumerable<StaffDataReportDto> EvaluationData { get; set; }

        public StaffDataReportExportParametersDto()
        {
        }
    }
}
