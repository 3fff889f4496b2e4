/*
 * Carries a staff member's id, names and staff number, plus two identification tokens: a numeric
 * RFID one and an NFC one held as a string.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Common
{
    public class StaffInformationDto
    {
        public StaffInformationDto() { }
        public System.Int64 Id { get; set; }
        public System.String Forename { get; set; }
        public System.String Surname { get; set; }
        public System.Int64 Number { get; set; }
        /// <summary>
        /// Nullable, so a missing RFID token can be told apart from a token of 0.
        /// </summary>
        public System.Nullable<System.Int64> RfidIdentificationToken { get; set; }
        public System.String NfcIdentificationToken { get; set; }
    }
}
