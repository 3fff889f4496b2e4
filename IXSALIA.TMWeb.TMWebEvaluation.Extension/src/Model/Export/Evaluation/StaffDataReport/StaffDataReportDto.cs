/*
 * Holds one staff member's data for a staff data report: master data, current contract assignment
 * and assigned user. Nothing here requires any of them to be set.
 */
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport
{
    public class StaffDataReportDto
    {
        public StaffWithMasterDataDto StaffWithMasterData
        {
            get;
            set;
        }

        public ContractAssignmentDto CurrentContractAssignment
        {
            get;
            set;
        }

        public UserDto AssignedUser
        {
            get;
            set;
        }
    }
}
