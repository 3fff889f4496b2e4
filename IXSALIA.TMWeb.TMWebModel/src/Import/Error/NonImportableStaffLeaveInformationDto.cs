/*
 * Serializable record of a staff member's leave data for one year with an error type. Staff and
 * Year can be copied from an ImportStaffLeaveDto, and ErrorType is left to the caller.
 */
using System;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableStaffLeaveInformationDto
    {
        public NonImportableStaffLeaveInformationDto()
        {
        }

        public NonImportableStaffLeaveInformationDto(ImportStaffLeaveDto dto)
        {
            ImportImportStaffLeaveDto(dto);
        }

        public long Staff { get; set; }
        public int Year { get; set; }
        public StaffLeaveInformationImportErrorType ErrorType { get; set; }

        public void ImportImportStaffLeaveDto(ImportStaffLeaveDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            // The source's StaffNumber ends up in the property named Staff.
            Staff = dto.StaffNumber;
            // dto.Year must hold a value here, because .Value is read. Staff is assigned first, so
            // it is already set if this read fails.
            Year = dto.Year.Value;
        }
    }
}
