using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// A contract assignment as stored: from StartOfAssignment on, the staff member works under the
    /// contract until the next assignment starts. An assignment without a contract ends the
    /// previous one.
    /// </summary>
    public class ContractAssignmentDataDto
    {
        private long staffId;
        private long? contractId;

        public ContractAssignmentDataDto()
        {
        }

        public long Id { get; set; }

        public StaffDto Staff { get; set; }

        /// <summary>
        /// The id of Staff if set, otherwise the id given.
        /// </summary>
        public long StaffId
        {
            get { return Staff?.Id ?? staffId; }
            set { staffId = value; }
        }

        public ContractDto Contract { get; set; }

        /// <summary>
        /// The id of Contract if set, otherwise the id given; null for an assignment without a contract.
        /// </summary>
        public long? ContractId
        {
            get { return Contract?.ContractId ?? contractId; }
            set { contractId = value; }
        }

        public Date StartOfAssignment { get; set; }
    }
}
