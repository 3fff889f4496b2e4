/*
 * Input for a staff leave information export: per-staff leave records, custom master data
 * definitions and the inherited file type. Both collections stay null until a caller assigns them.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;
using IXSALIA.TMWeb.TMWebExporter.Model.Leave;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffLeaveInfo
{
    public class StaffLeaveInfoExportParametersDto : BaseEvaluationExportParametersDto
    {
        public StaffLeaveInfoExportParametersDto()
        {
        }

        public IEnumerable<StaffLeaveInformationDto> StaffLeaveInformation { get; set; }

        public IEnumerable<CustomStaffMasterDataDefinitionDto> CustomStaffMasterDataDefinitions { get; set; }
    }
}
