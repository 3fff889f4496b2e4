using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo
{
    /// <summary>
    /// The periods a staff member is assigned to one contract.
    /// </summary>
    public class RelevantContractAssignmentsOfStaffDto
    {
        public RelevantContractAssignmentsOfStaffDto()
        {
        }

        public StaffDto Staff { get; set; }

        public IEnumerable<ContractAssignmentOfStaffDto> Assignments { get; set; }
    }
}
