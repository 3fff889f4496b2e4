using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// A contract assignment reduced to ids; ContractId is null for an assignment without a contract.
    /// </summary>
    public class MinimalContractAssignmentDataDto
    {
        public MinimalContractAssignmentDataDto()
        {
        }

        public long StaffId { get; set; }

        public long? ContractId { get; set; }

        public Date StartOfAssignment { get; set; }
    }
}
