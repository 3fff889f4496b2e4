/*
 * Serializable record of a contract assignment with an error type. The copy constructor and
 * ImportImportContractAssignmentDto take the start date, staff and contract from an
 * ImportContractAssignmentDto. ErrorType is left for the caller to set.
 */
using System;
using IXSALIA.Library.Utils.Common;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableContractAssignmentDto
    {
        public NonImportableContractAssignmentDto()
        {
        }

        public NonImportableContractAssignmentDto(ImportContractAssignmentDto dto)
        {
            ImportImportContractAssignmentDto(dto);
        }

        public Date StartOfAssignment { get; set; }
        public long Staff { get; set; }
        /// <summary>
        /// The contract is copied as is from the source, so an assignment without a contract keeps
        /// null here.
        /// </summary>
        public Nullable<long> Contract { get; set; }
        public ContractAssignmentImportErrorType ErrorType { get; set; }

        public void ImportImportContractAssignmentDto(ImportContractAssignmentDto dto)
        {
            // The null check precedes the three assignments, and ErrorType is never touched by
            // this method.
            CheckUtils.EnsureNotNull(dto);
            StartOfAssignment = dto.StartOfAssignment;
            Staff = dto.Staff;
            Contract = dto.Contract;
        }
    }
}
