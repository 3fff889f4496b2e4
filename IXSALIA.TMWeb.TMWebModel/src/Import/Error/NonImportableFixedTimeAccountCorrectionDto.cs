/*
 * Serializable record of a fixed time account correction with an error type. The constructor that
 * takes an ImportFixedTimeAccountCorrectionDto routes through
 * ImportImportFixedTimeAccountCorrectionDto, so both ways of filling the object copy the same four
 * values.
 */
using System;
using IXSALIA.Library.Utils.Common;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableFixedTimeAccountCorrectionDto
    {
        public NonImportableFixedTimeAccountCorrectionDto()
        {
        }

        public NonImportableFixedTimeAccountCorrectionDto(ImportFixedTimeAccountCorrectionDto dto)
        {
            ImportImportFixedTimeAccountCorrectionDto(dto);
        }
        public long StaffNumber { get; set; }
        public TimeSpan CreditedHours { get; set; }
        public string Comment { get; set; }
        public Date WorkingDay { get; set; }
        public FixedTimeAccountCorrectionErrorType ErrorType { get; set; }

        /// <summary>
        /// Copies the staff number, working day, credited hours and comment. ErrorType is not
        /// touched, so the caller must set it after construction or the enum default remains.
        /// </summary>
        public void ImportImportFixedTimeAccountCorrectionDto(ImportFixedTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            StaffNumber = dto.StaffNumber;
            WorkingDay = dto.WorkingDay;
            CreditedHours = dto.CreditedHours;
            Comment = dto.Comment;
        }
    }
}
