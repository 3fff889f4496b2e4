using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// A contract assignment with its period: from StartOfAssignment to LastDayOfAssignment.
    /// </summary>
    public class ContractAssignmentDto
    {
        private static readonly Date openEnd = DateTime.MaxValue.ToItensoDate();

        private long? contractId;
        private Date? lastDayOfAssignment;

        public ContractAssignmentDto()
        {
        }

        public long Id { get; set; }

        public StaffDto Staff { get; set; }

        public long StaffId => Staff?.Id ?? 0;

        /// <summary>
        /// Null for an assignment without a contract.
        /// </summary>
        public ContractDto Contract { get; set; }

        /// <summary>
        /// The id of Contract if set, otherwise the id given.
        /// </summary>
        public long? ContractId
        {
            get { return Contract?.ContractId ?? contractId; }
            set { contractId = value; }
        }

        public Date StartOfAssignment { get; set; }

        /// <summary>
        /// The maximum date while the assignment is open-ended.
        /// </summary>
        public Date LastDayOfAssignment
        {
            get { return lastDayOfAssignment ?? openEnd; }
            set { lastDayOfAssignment = value; }
        }

        /// <summary>
        /// True if the assignment ends on a real day, false while it is open-ended.
        /// </summary>
        public bool IsLastDayOfAssignmentExplicitlySet => LastDayOfAssignment < openEnd;
    }
}
