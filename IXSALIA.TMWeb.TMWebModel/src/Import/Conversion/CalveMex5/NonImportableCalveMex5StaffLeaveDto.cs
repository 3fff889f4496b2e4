/*
 * Serializable holder of a staff value and a year together with an error type. Staff is a plain
 * long, not a staff object.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    [Serializable]
    public class NonImportableCalveMex5StaffLeaveDto
    {
        public NonImportableCalveMex5StaffLeaveDto()
        {
        }

        public long Staff { get; set; }
        public int Year { get; set; }
        public NonImportableCalveMex5StaffLeaveErrorType ErrorType { get; set; }
    }
}
