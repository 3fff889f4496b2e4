/*
 * Serializable record of a contract's number and name with an error type. Both can be filled from
 * an ImportContractDto through the constructor or the copy method.
 */
using System;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableContractDto
    {
        public NonImportableContractDto()
        {
        }

        public NonImportableContractDto(ImportContractDto dto)
        {
            ImportImportContractDto(dto);
        }

        public long Number { get; set; }
        public string Name { get; set; }
        public ContractImportErrorType ErrorType { get; set; }
        /// <summary>
        /// Copies only Number and Name, so ErrorType keeps its previous value, which is the enum
        /// default on a new object.
        /// </summary>
        public void ImportImportContractDto(ImportContractDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            Number = dto.Number;
            Name = dto.Name;
        }
    }
}
