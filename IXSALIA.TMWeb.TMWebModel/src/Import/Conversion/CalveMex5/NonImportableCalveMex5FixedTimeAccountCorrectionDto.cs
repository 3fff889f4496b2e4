/*
 * Serializable data holder for one fixed time account correction: staff number, credited hours as
 * a TimeSpan, a comment, the working day as an Itenso.TimePeriod Date, and an error type. No code
 * here fills these values, so callers set each property.
 */
using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    [Serializable]
    public class NonImportableCalveMex5FixedTimeAccountCorrectionDto
    {
        public NonImportableCalveMex5FixedTimeAccountCorrectionDto()
        {
        }
        public long StaffNumber { get; set; }
        public TimeSpan CreditedHours { get; set; }
        public string Comment { get; set; }
        public Date WorkingDay { get; set; }
        public NonImportableCalveMex5FixedTimeAccountCorrectionErrorType ErrorType { get; set; }
    }
}
