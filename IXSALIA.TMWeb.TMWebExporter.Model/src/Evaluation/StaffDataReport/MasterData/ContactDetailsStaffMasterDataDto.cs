/*
 * Holds a staff member's postal address, email address and phone numbers as strings.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class ContactDetailsStaffMasterDataDto
    {
        public ContactDetailsStaffMasterDataDto() { }
        public System.String Street { get; set; }
        public System.String HouseNumber { get; set; }
        public System.String PostalCode { get; set; }
        public System.String Town { get; set; }
        public System.String State { get; set; }
        public System.String Country { get; set; }
        public System.String Email { get; set; }
        /// <summary>
        /// Flags the Email value as informative only; StaffInfoValidityDetailType has a matching
        /// InformativeEmailAddress value.
        /// </summary>
        public System.Boolean IsEmailOnlyInformative { get; set; }
        public System.String TelephoneNumber { get; set; }
        public System.String MobilePhoneNumber { get; set; }
    }
}
