/*
 * Holds the general part of a staff member's master data: names, staff number, identification
 * tokens, salutation, title and key dates as Itenso.TimePeriod dates.
 */
using p4 = Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class CommonStaffMasterDataDto
    {
        public System.String Forename { get; set; }
        public System.String Surname { get; set; }
        public System.Int64 StaffNumber { get; set; }
        public System.Nullable<System.Int64> IdentificationToken { get; set; }
        public System.String NfcIdentificationToken { get; set; }
        /// <summary>
        /// Typed as GenderType, so the salutation is stored as male or female, or null when unset.
        /// </summary>
        public System.Nullable<GenderType> Salutation { get; set; }
        public System.String Title { get; set; }
        public System.Nullable<p4::Date> CommencementOfWorkDate { get; set; }
        public System.Nullable<p4::Date> LeavingDate { get; set; }
        public System.Nullable<p4::Date> BirthDate { get; set; }
    }
}
