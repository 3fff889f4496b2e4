using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo
{
    /// <summary>
    /// The staff a contract is assigned to, one entry per assignment period.
    /// </summary>
    public class ContractAssignmentInfoDto
    {
        public ContractAssignmentInfoDto()
        {
        }

        public long ContractId { get; set; }

        public IEnumerable<ContractAssignmentInfoEntryDto> Assignments { get; set; }
    }
}
