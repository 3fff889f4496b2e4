/*
 * Serializable record of a contract that was only partly imported: its number, its name and a
 * sequence of reason values. The constructor that takes an ImportContractDto copies the number and
 * name through ImportDto.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Import.PartialImport
{
    [Serializable]
    public class PartiallyImportedContractDto
    {
        public PartiallyImportedContractDto()
        {
        }

        public PartiallyImportedContractDto(ImportContractDto dto)
        {
            ImportDto(dto);
        }

        public long Number { get; set; }
        public string Name { get; set; }
        public IEnumerable<PartialImportOfContractReasonType> Reasons { get; set; }

        /// <summary>
        /// Copies Name and Number only. Reasons stays as it was, null on a new object, until the
        /// caller assigns it.
        /// </summary>
        public void ImportDto(ImportContractDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            Name = dto.Name;
            Number = dto.Number;
        }
    }
}
