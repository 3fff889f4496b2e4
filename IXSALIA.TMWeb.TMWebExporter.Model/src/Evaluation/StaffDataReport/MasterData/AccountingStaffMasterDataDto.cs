/*
 * Holds a staff member's accounting master data: marital status, number of children, citizenship
 * and religion, bank account details, and health and national insurance details. All are strings
 * except the number of children.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class AccountingStaffMasterDataDto
    {
        public AccountingStaffMasterDataDto() { }
        public System.String MaritalStatus { get; set; }
        /// <summary>
        /// Nullable, so an unknown number of children differs from zero.
        /// </summary>
        public System.Nullable<System.Int32> AmountOfChildren { get; set; }
        public System.String Citizenship { get; set; }
        public System.String ReligiousDenomination { get; set; }
        public System.String IBAN { get; set; }
        public System.String BIC { get; set; }
        public System.String Bank { get; set; }
        public System.String Depositor { get; set; }
        public System.String HealthInsuranceCompany { get; set; }
        public System.String HealthInsuranceNumber { get; set; }
        public System.String NationalInsuranceNumber { get; set; }
    }
}
