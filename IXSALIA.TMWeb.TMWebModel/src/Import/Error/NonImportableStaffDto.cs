/*
 * Serializable pair of an ImportStaffDto and an error type, keeping the whole staff record
 * alongside its error.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableStaffDto
    {
        public NonImportableStaffDto()
        {
        }

        public ImportStaffDto Staff { get; set; }
        public NonImportableStaffErrorType ErrorType { get; set; }
    }
}
