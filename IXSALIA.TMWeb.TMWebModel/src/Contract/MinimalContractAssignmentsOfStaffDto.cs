using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// The minimal contract assignments of one staff member, ordered by their start.
    /// </summary>
    public class MinimalContractAssignmentsOfStaffDto
    {
        private readonly IList<MinimalContractAssignmentDataDto> contractAssignments;

        public MinimalContractAssignmentsOfStaffDto(long staffId, IEnumerable<MinimalContractAssignmentDataDto> contractAssignments)
        {
            CheckUtils.EnsureNotNull(contractAssignments);

            StaffId = staffId;
            this.contractAssignments = contractAssignments.OrderBy(x => x.StartOfAssignment).ToList();
        }

        public long StaffId { get; }

        public Date? GetStartOfFirstAssignment()
        {
            return contractAssignments.Select(x => (Date?)x.StartOfAssignment).FirstOrDefault();
        }

        public Date? GetStartOfLastAssignment()
        {
            return contractAssignments.Select(x => (Date?)x.StartOfAssignment).LastOrDefault();
        }

        /// <summary>
        /// The id of the contract assigned on the date; null if none is.
        /// </summary>
        public long? GetIdOfAssignedContract(Date date)
        {
            return contractAssignments.LastOrDefault(x => x.StartOfAssignment <= date)?.ContractId;
        }
    }
}
