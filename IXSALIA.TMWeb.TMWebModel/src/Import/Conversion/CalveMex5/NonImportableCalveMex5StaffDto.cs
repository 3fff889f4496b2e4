/*
 * Serializable wrapper that pairs a whole CalveMex5StaffDto with an error type, keeping the staff
 * record itself rather than only its number.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    [Serializable]
    public class NonImportableCalveMex5StaffDto
    {
        public NonImportableCalveMex5StaffDto()
        {
        }

        public CalveMex5StaffDto Staff { get; set; }
        public NonImportableCalveMex5StaffErrorType ErrorType { get; set; }
    }
}
