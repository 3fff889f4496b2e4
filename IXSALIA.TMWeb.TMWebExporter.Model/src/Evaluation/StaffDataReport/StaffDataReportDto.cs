/*
 * One staff member's row in the staff data report: an identifier, optional master data, the linked
 * user account, flags for app and workflow permission, and the current contract assignment.
 */
using IXSALIA.TMWeb.TMWebExporter.Model.Contract;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData;
using IXSALIA.TMWeb.TMWebExporter.Model.User;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport
{
    public class StaffDataReportDto
    {
        public long Id { get; set; }

        public StaffMasterDataDto? MasterData { get; set; }

        public BasicUserDto? AssignedUser { get; set; }

        public bool IsAllowedToUseApp { get; set; }

        public bool IsAllowedToUseWorkflow { get; set; }

        public ContractAssignmentDto? CurrentContractAssignment { get; set; }
    }
}
