using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Contract;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract
{
    /// <summary>
    /// From StartOfAssignment on the staff member works under the contract, until the next
    /// assignment starts. An assignment without contract ends the previous one.
    /// </summary>
    public class ContractAssignment
    {
        public long Id { get; set; }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public long? ContractId { get; set; }

        public virtual Contract Contract { get; set; }

        public DateTime StartOfAssignment { get; set; }

        /// <summary>
        /// Staff and contract are given when they are loaded or can be loaded.
        /// </summary>
        public ContractAssignmentDataDto ToDto()
        {
            return new ContractAssignmentDataDto
            {
                Id = Id,
                Staff = Staff?.ToDto(),
                StaffId = StaffId,
                Contract = Contract?.ToDto(),
                ContractId = ContractId,
                StartOfAssignment = StartOfAssignment.ToItensoDate()
            };
        }

        public MinimalContractAssignmentDataDto ToMinimalContractAssignmentDataDto()
        {
            return new MinimalContractAssignmentDataDto
            {
                StaffId = StaffId,
                ContractId = ContractId,
                StartOfAssignment = StartOfAssignment.ToItensoDate()
            };
        }

        /// <summary>
        /// Takes contract and start; the staff member stays.
        /// </summary>
        public void ImportDto(ContractAssignmentDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            ContractId = dto.ContractId;
            StartOfAssignment = dto.StartOfAssignment.DateTime;
        }
    }
}
